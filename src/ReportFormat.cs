/*
 * Defines column-level and report-level print settings, and a view model that merges saved column
 * formats with the live columns of a data grid. The RFViewModel constructor loads the
 * ReportColumnFormat rows for one report name and header option. It matches them to the grid's
 * columns by MappingName, refreshes size, alignment, format and position from the grid, and sorts
 * the result into reportFormat1. SaveRFCommand then replaces the stored rows for that same report
 * name and header option inside one transaction. ReportFormat property names double as the table's
 * column names and as the SQL parameter names.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Windows;
using Syncfusion.UI.Xaml.Grid;
using Dapper;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.ObjectModel;

namespace POS
{
    /// <summary>
    /// One ReportColumnFormat row. Dapper fills it from SELECT * by column name, and Save passes it
    /// whole as the parameter object, so each property name must match both its column and its @
    /// parameter.
    /// </summary>
    public class ReportFormat : BaseModel
    {
        private string _RepName;
        public string RepName
        {
            get { return _RepName; }
            set { _RepName = value; OnPropertyChanged("RepName"); }
        }

        private short _ColNumber;
        public short ColNo
        {
            get { return _ColNumber; }
            set { _ColNumber = value; OnPropertyChanged("ColNo"); }
        }

        private string _ColHeader;
        public string ColHeader
        {
            get { return _ColHeader; }
            set { _ColHeader = value; OnPropertyChanged("ColHeader"); }
        }

        private short _ColPosition;
        public short ColPosition
        {
            get { return _ColPosition; }
            set { _ColPosition = value; OnPropertyChanged("ColPosition"); }
        }

        private double _Size;
        public double Size
        {
            get { return _Size; }
            set { _Size = value; OnPropertyChanged("Size"); }
        }

        private bool _Visible;
        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; OnPropertyChanged("Visible"); }
        }

        private string _MappingName;
        public string MappingName
        {
            get { return _MappingName; }
            set { _MappingName = value; OnPropertyChanged("MappingName"); }
        }

        private string _StringFormat;
        public string StringFormat
        {
            get { return _StringFormat; }
            set { _StringFormat = value; OnPropertyChanged("StringFormat"); }
        }


        private bool _AllowMerge;
        public bool AllowMerge
        {
            get { return _AllowMerge; }
            set { _AllowMerge = value; OnPropertyChanged("AllowMerge"); }
        }



        private string _ColGroup;
        public string ColGroup
        {
            get { return _ColGroup; }
            set { _ColGroup = value; OnPropertyChanged("ColGroup"); }
        }



        private TextAlignment _Alignment;
        public TextAlignment Alignment
        {
            get { return _Alignment; }
            set { _Alignment = value; OnPropertyChanged("Alignment"); }
        }

        private bool _ShowGroupSummary;
        public bool ShowGroupSummary
        {
            get { return _ShowGroupSummary; }
            set { _ShowGroupSummary = value; OnPropertyChanged("ShowGroupSummary"); }
        }


        private string _GroupSummaryFunction;
        public string GroupSummaryFunction
        {
            get { return _GroupSummaryFunction; }
            set { _GroupSummaryFunction = value; OnPropertyChanged("GroupSummaryFunction"); }
        }

        private bool _ShowTableSummary;

        public bool ShowTableSummary
        {
            get { return _ShowTableSummary; }
            set { _ShowTableSummary = value; OnPropertyChanged("ShowTableSummary"); }
        }

        private string _TableSummaryFunction;
        public string TableSummaryFunction
        {
            get { return _TableSummaryFunction; }
            set { _TableSummaryFunction = value; OnPropertyChanged("TableSummaryFunction"); }
        }

        private string _HeaderOption;
        public string HeaderOption
        {
            get { return _HeaderOption; }
            set { _HeaderOption = value; OnPropertyChanged("HeaderOption"); }
        }



    }




    /// <summary>
    /// Report-level font settings plus a list of column formats; the constructor gives a new
    /// instance an empty, non-null collection.
    /// </summary>
    public class Report : BaseModel
    {
        public Report()
        {
            ReportFormatCollection = new ObservableCollection<ReportFormat>();
        }

        private string _RepName;
        public string ReportName
        {
            get { return _RepName; }
            set { _RepName = value; OnPropertyChanged("ReportName"); }
        }

        private string _FontStyle;
        public string FontStyle
        {
            get { return _FontStyle; }
            set { _FontStyle = value; OnPropertyChanged("FontStyle"); }
        }

        private string _FontWeight;
        public string FontWeight
        {
            get { return _FontWeight; }
            set { _FontWeight = value; OnPropertyChanged("FontWeight"); }
        }

        private string _Font;
        public string Font
        {
            get { return _Font; }
            set { _Font = value; OnPropertyChanged("Font"); }
        }

        private double _FontSize;
        public double FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; OnPropertyChanged("FontSize"); }
        }






        private ObservableCollection<ReportFormat> _ReportFormatCollection;
        public ObservableCollection<ReportFormat> ReportFormatCollection
        {
            get { return _ReportFormatCollection; }
            set { _ReportFormatCollection = value; OnPropertyChanged("ReportFormatCollection"); }
        }


    }






    /// <summary>
    /// Its constructor loads and merges one report's column formats into reportFormat1, and Save
    /// writes that list back under the same key.
    /// </summary>
    public class RFViewModel : BaseViewModel
    {
        /// <summary>
        /// Captured by the constructor so that Save deletes and inserts under exactly the report
        /// name and header option that were loaded.
        /// </summary>
        private string HeaderOption;
        private string rn;
        private Report _ReportSetting;
        public Report ReportSetting
        {
            get { return _ReportSetting; }
            set { _ReportSetting = value; OnPropertyChanged("ReportSetting"); }
        }

        /// <summary>
        /// The TextAlignment member names as strings, for picking an alignment by name.
        /// </summary>
        public Array AlignmentList
        {
            get
            {
                return Enum.GetNames(typeof(TextAlignment));
            }
        }


        private List<ReportFormat> _reportFormat1;
        public List<ReportFormat> reportFormat1
        {
            get { return _reportFormat1; }
            set { _reportFormat1 = value; OnPropertyChanged("reportFormat1"); }
        }

        /// <summary>
        /// A fixed list of four aggregate names for the group and table summary function fields.
        /// </summary>
        public Array FunctionList
        {
            get
            {
                string[] l = { "Sum", "Average", "Max", "Min" };
                return l;
            }
        }


        /// <summary>
        /// Each read creates a new RelayCommand that runs Save.
        /// </summary>
        public RelayCommand SaveRFCommand
        {
            get { return new RelayCommand(Save); }
        }

        /// <summary>
        /// Leaves ReportSetting and reportFormat1 null, so Save can't run on an instance built this
        /// way.
        /// </summary>
        public RFViewModel()
        {

        }
        /// <summary>
        /// Report fonts start at Normal style and weight, Segoe UI, size 12; the column list is
        /// then built from the database and the grid, in that order.
        /// </summary>
        public RFViewModel(string _ReportName, SfDataGrid _dg, string headeroption = "default")
        {
            HeaderOption = headeroption;
            ReportSetting = new Report();
            ReportSetting.ReportName = rn = _ReportName;

            short i = 1;
            ReportSetting.FontStyle = "Normal";
            ReportSetting.FontWeight = "Normal";
            ReportSetting.Font = "Segoe UI";
            ReportSetting.FontSize = 12;
            using (SqlConnection _ddConnection = new SqlConnection(ConnectionDbInfo.GetConnectionString()))
            {
                // ISNULL makes stored rows with a null HeaderOption count as 'default', so the
                // default call also picks them up.
                reportFormat1 = new List<ReportFormat>(_ddConnection.Query<ReportFormat>("SELECT * FROM ReportColumnFormat WHERE RepName= @RepName AND ISNULL(HeaderOption,'default')= @HeaderOption", new { RepName = _ReportName, HeaderOption = headeroption }));
            }
            // Grid columns are walked in grid order, and i gives them positions 1, 2, 3 and so on.
            foreach (var item in _dg.Columns)
            {
                // A saved format with the same MappingName is reused, so its stored header text
                // and summary settings survive.
                var cf = reportFormat1.FirstOrDefault(x => x.MappingName == item.MappingName);
                if (cf == null)
                {
                    cf = new ReportFormat();
                    cf.ColHeader = item.HeaderText;
                    cf.MappingName = item.MappingName;
                }
                // An unset width is NaN, whose text is "NaN", and becomes 80; a width of 120 is
                // kept as 120.
                cf.Size = (item.Width).ToString() == "NaN" ? 80 : item.Width;
                // These values come from the grid every time, overwriting saved ones; for example,
                // a column saved as hidden shows as visible again.
                cf.Visible = true;
                cf.StringFormat = item.DisplayBinding.StringFormat;
                cf.Alignment = item.TextAlignment;
                cf.ColPosition = i;
                cf.HeaderOption = headeroption;

                // Only new entries are appended; a reused saved entry is already in the list and
                // was updated in place.
                if (! reportFormat1.Any(x => x.MappingName == item.MappingName))
                {
                    reportFormat1.Add(cf);

                }
                i++;
            }

            // Saved rows whose column is no longer in the grid keep their stored ColPosition and
            // sort among the grid columns; equal positions keep list order because OrderBy is
            // stable.
            reportFormat1 = reportFormat1.OrderBy(x => x.ColPosition).ToList();

        }
        /// <summary>
        /// Replaces the stored rows for this report and header option with the current list, all or
        /// nothing.
        /// </summary>
        void Save(object obj)
        {
            using (SqlConnection _ddConnection = new SqlConnection(ConnectionDbInfo.GetConnectionString()))
            {
          _ddConnection.Open();
                using (SqlTransaction _ddTran = _ddConnection.BeginTransaction()) 
                {
                    try
                    {
                        // Uses the same ISNULL key as the constructor's query, so the loaded rows,
                        // including null-option rows under 'default', are the ones removed.
                        _ddConnection.Execute("DELETE FROM ReportColumnFormat WHERE RepName = @RepName AND  ISNULL(HeaderOption,'default')= @headerOption ", new { RepName = ReportSetting.ReportName , headerOption = HeaderOption }, _ddTran); 
                        foreach (var item in reportFormat1)
                        {
                            // A null header is stored as an empty string.
                            if (item.ColHeader == null)
                            {
                                item.ColHeader = "";
                            }
                            if (item.Size == double.NaN)
                            {
                                item.Size = 0;
                            }
                            // Each row is stamped with the constructor's report name, including
                            // entries that were created from grid columns and had none.
                            item.RepName = rn;

                            // Dapper binds each @name to the property of the same name on item, so
                            // renaming a ReportFormat property breaks this insert.
                            _ddConnection.Execute(@"INSERT INTO ReportColumnFormat(RepName, ColNo, ColHeader, ColPosition, Size, Visible, MappingName, StringFormat, Alignment, ColGroup, AllowMerge, ShowGroupSummary, GroupSummaryFunction, ShowTableSummary, TableSummaryFunction,HeaderOption) 
                                                        VALUES (@RepName, @ColNo, @ColHeader, @ColPosition, @Size, @Visible, @MappingName, @StringFormat, @Alignment, @ColGroup, @AllowMerge, @ShowGroupSummary, @GroupSummaryFunction, @ShowTableSummary, @TableSummaryFunction,@HeaderOption)", item, _ddTran);
                        }

                        // Commits only after the delete and every insert succeed.
                        _ddTran.Commit();

                    }
                    catch (Exception ex)
                    {
                        // On any failure no rows change, and the error is shown instead of the
                        // success message below.
                        _ddTran.Rollback();
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    MessageBox.Show("Report Format is Saved Sucessfully...");

                }
            }
        }


        void LoadColumns()
        {

        }

    }








}
