/*
 * Builds the grid columns, stacked headers and summary rows of a report viewer from the
 * ReportColumnFormat rows stored for the current report and header option. Configured visible
 * columns are added first, in ColPosition order. Any source data column with no configured row is
 * then added with default formatting. Stacked headers, group summaries and table summaries are
 * added only when at least one configured row asks for them.
 */
#region
using Dapper;
using ImsPosLibraryCore.Helper;
using POS.ACommandBehavior;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Data;
#endregion

namespace POS
{
    public partial class ReportSelectionViewModel : ImsPosLibrary.Helpers.BaseViewModelWithTree
    {
            /// <summary>
            /// Expects ReportSourceDataTable to be filled and rv.Report to exist, since both are
            /// read and appended to. Columns are only added here, never cleared.
            /// </summary>
            private void LoadColumns(ReportViewer rv, SqlConnection Conn)
            {
                // ISNULL gives each flag a default of 0, ColGroup a default of empty, and
                // Alignment a default of 0. When a summary flag is 1 and no function is stored,
                // the function becomes Sum; when the flag is not 1, the function is NULL. Visible
                // gets no default.
                var ColForm = Conn.Query(@"SELECT  ColHeader, Size, MappingName, StringFormat, ISNULL(Alignment,0) Alignment, ISNULL(ColGroup,'') ColGroup, ISNULL(AllowMerge,0) AllowMerge,
                    ISNULL(ShowGroupSummary,0) ShowGroupSummary, CASE WHEN ShowGroupSummary = 1 THEN ISNULL(GroupSummaryFunction,'Sum') ELSE NULL END GroupSummaryFunction,
                    ISNULL(ShowTableSummary,0) ShowTableSummary, CASE WHEN ShowTableSummary = 1 THEN ISNULL(TableSummaryFunction,'Sum') ELSE NULL END TableSummaryFunction,
                    Visible
                    FROM ReportColumnFormat WHERE RepName = @ReportName AND ISNULL(HeaderOption,'default')= @HeaderOption ORDER BY ColPosition", new { ReportName = ReportName, HeaderOption = DataGridHeadersChooser() });

                foreach (var Col in ColForm)
                {
                    // Hidden rows still count as configured, so the check against the data table
                    // below will not add them back as default columns.
                    if (Col.Visible)
                    {
                        CustomGridTextColumn _column = new CustomGridTextColumn();
                        _column.UseBindingValue = true;

                        // The header comes from GetDynamicHeaderText, while the binding uses the
                        // raw MappingName, so the visible caption can differ from the field name.
                        _column.HeaderText = GetDynamicHeaderText(Col.ColHeader);
                            _column.Width = Col.Size;
                            _column.DisplayBinding = new Binding(Col.MappingName);
                            if (!String.IsNullOrEmpty(Col.StringFormat))
                            {
                                _column.DisplayBinding.StringFormat = Col.StringFormat;
                            }
                            _column.AllowMerge = Col.AllowMerge;
                            // The stored integer is cast to the WPF TextAlignment enum. The
                            // default 0 gives Left, 1 gives Right and 2 gives Center.
                            _column.TextAlignment = (System.Windows.TextAlignment)GParse.ToInteger(Col.Alignment);

                            rv.Report.Columns.Add(_column);
                        }
                    }


            // Data columns that no format row mentions are appended after the configured ones, so
            // new query fields still appear in the grid.
            for (int i = 0; i < ReportSourceDataTable.Columns.Count ; i++)
            {
                // The match ignores case, so a format row for "amount" covers a data column named
                // "Amount".
                if (!(from x in ColForm where x.MappingName.Equals( ReportSourceDataTable.Columns[i]+"", StringComparison.CurrentCultureIgnoreCase) select x).Any())
                {
                    CustomGridTextColumn _column = new CustomGridTextColumn();
                    _column.HeaderText = ReportSourceDataTable.Columns[i] + "";
                    _column.UseBindingValue = true;
                        // A fixed width of 80 is used because these columns have no stored Size.
                        _column.Width = 80;
                    _column.DisplayBinding = new Binding(ReportSourceDataTable.Columns[i] + "");

                    // DateTime columns are shown as month/day/year. Decimal, Double and Single
                    // columns are right-aligned. All other types keep the grid defaults.
                    if (ReportSourceDataTable.Columns[i].DataType == typeof(DateTime))
                    {
                        _column.DisplayBinding.StringFormat = "MM/dd/yyyy";
                    }
                    else if (ReportSourceDataTable.Columns[i].DataType == typeof(decimal) || ReportSourceDataTable.Columns[i].DataType == typeof(Double) || ReportSourceDataTable.Columns[i].DataType == typeof(Single))
                    {
                        _column.TextAlignment = TextAlignment.Right;
                    }

                    rv.Report.Columns.Add(_column);
                }
            }

                // Only one stacked header row is built, holding one stacked column per distinct
                // non-empty ColGroup.
                if ((from x in ColForm where x.ColGroup != String.Empty && x.ColGroup != null select x).Any())
                {
                    StackedHeaderRow SHRow = new StackedHeaderRow();

                    string SHeader;
                    foreach (var CGroup in (from x in ColForm where x.ColGroup != String.Empty select x.ColGroup).Distinct())
                    {
                        SHeader = (string)CGroup;
                        StackedColumn SHCol = new StackedColumn();
                        SHCol.HeaderText = SHeader;
                        foreach (var Col in (from x in ColForm where x.ColGroup == SHeader select x))
                        {
                            // ChildColumns is a comma-separated list of mapping names. For
                            // example, group "Sales" with rows Qty then Amount gives "Qty,Amount",
                            // in ColPosition order.
                            if (String.IsNullOrEmpty(SHCol.ChildColumns))
                            {
                                SHCol.ChildColumns = Col.MappingName;
                            }
                            else
                            {
                                SHCol.ChildColumns += "," + Col.MappingName;
                            }
                        }
                        SHRow.StackedColumns.Add(SHCol);
                    }

                    rv.Report.StackedHeaderRows.Add(SHRow);
                }

                if ((from x in ColForm where x.ShowGroupSummary  select x).Any())
                {
                    // ShowSummaryInRow set to false places each summary under its own column
                    // rather than as one text line across the row.
                    GridSummaryRow GSRow = new GridSummaryRow()
                    {
                        ShowSummaryInRow = false
                    };

                    foreach (var Col in (from x in ColForm where x.ShowGroupSummary select x))
                    {
                        GridSummaryColumn SCol = new GridSummaryColumn();
                        SCol.Name = "G" + Col.MappingName;
                        SCol.MappingName = Col.MappingName;
                        SCol.SummaryType = SummaryType.DoubleAggregate;

                        // The format is built as {function:StringFormat}. For example, Sum with
                        // StringFormat N2 becomes "{Sum:N2}", and this is applied to the
                        // DoubleAggregate result.
                        SCol.Format = "{" + Col.GroupSummaryFunction.ToString() + ":" + Col.StringFormat + "}";
                        GSRow.SummaryColumns.Add(SCol);
                    }


                    rv.Report.GroupSummaryRows.Add(GSRow);
                }

                // The table summary row follows the same pattern as the group summary row, using
                // TableSummaryFunction. Its summary columns also take the "G" name prefix.
                if ((from x in ColForm where x.ShowTableSummary select x).Any())
                {
                    GridTableSummaryRow TSRow = new GridTableSummaryRow()
                    {
                        ShowSummaryInRow = false
                    };

                    foreach (var Col in (from x in ColForm where x.ShowTableSummary select x))
                    {
                        GridSummaryColumn SCol = new GridSummaryColumn();
                        SCol.Name = "G" + Col.MappingName;
                        SCol.MappingName = Col.MappingName;
                        SCol.SummaryType = SummaryType.DoubleAggregate;

                        SCol.Format = "{" + Col.TableSummaryFunction.ToString() + ":" + Col.StringFormat + "}";
                        TSRow.SummaryColumns.Add(SCol);
                    }


                    rv.Report.TableSummaryRows.Add(TSRow);
                }



            }

    }
}
