/*
 * Edits discount schemes that apply by bill total: each scheme is a list of amount bands, and each
 * band carries a discount rate or amount or a gift voucher, tied to one schedule. The constructor
 * and UndoMethod load the saved schemes into TableList and the schedules into ScheduleList.
 * Choosing a TableList row runs getValueFromID, which rebuilds the band grid in DiscountList.
 * AddDiscountCommand checks the band being edited (DiscountInTotals) and appends it. SaveMethod,
 * only in New mode, turns the bands into TDiscount_Rate records under one new id. The
 * RadioDiscount choice and TotalAmount_PropertyChanged decide which input fields are enabled.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    public class SchemeByTotalAmountViewModel : BaseViewModel
    {
        /// <summary>
        /// Data-access object built once in the constructor with the global connection string;
        /// every load, save and delete in this view model goes through it.
        /// </summary>
        SchemeSaveAndUpdateDAL ssu;
        /// <summary>
        /// Each read builds a new RelayCommand that wraps ExecuteAddDiscountCommand.
        /// </summary>
        public RelayCommand AddDiscountCommand
        {
            get
            {
                return new RelayCommand(ExecuteAddDiscountCommand);
            }

        }

        /// <summary>
        /// Setting a row loads that scheme through getValueFromID and then turns editing off, so
        /// picking a saved scheme always leaves the view read-only.
        /// </summary>
        public TDiscount_Rate SelectedTableItem
        {
            get
            {
                return _SelectedTableItem;
            }

            set
            {
                _SelectedTableItem = value;
                getValueFromID(value);
                this.EditEnabled = false;
                OnPropertyChanged("SelectedTableItem");
            }
        }

        /// <summary>
        /// Maps division NAME to INITIAL; a duplicate NAME in DivisionList makes ToDictionary
        /// throw.
        /// </summary>
        public Dictionary<string, string> DivisionDictionary
        {
            get
            {
                return DivisionList.ToDictionary(x => x.NAME, x => x.INITIAL);
            }
        }

        public bool DataGridEnabled
        {
            get
            {
                return _DataGridEnabled;
            }

            set
            {
                _DataGridEnabled = value;
                OnPropertyChanged("DataGridEnabled");
            }
        }

        public DiscountInTotals DiscountInTotals
        {
            get
            {
                return _DiscountInTotals;
            }

            set
            {
                _DiscountInTotals = value;
                OnPropertyChanged("DiscountInTotals");
            }
        }

        public ObservableCollection<DiscountInTotals> DiscountList
        {
            get
            {
                return _DiscountList;
            }

            set
            {
                _DiscountList = value;
                OnPropertyChanged("DiscountList");
            }
        }

        public bool IsEnabledRate
        {
            get
            {
                return _IsEnabledRate;
            }

            set
            {
                _IsEnabledRate = value;
                OnPropertyChanged("IsEnabledRate");
            }
        }

        public bool IsEnabledAmount
        {
            get
            {
                return _IsEnabledAmount;
            }

            set
            {
                _IsEnabledAmount = value;
                OnPropertyChanged("IsEnabledAmount");
            }
        }

        public bool IsEnabledVoucher
        {
            get
            {
                return _IsEnabledVoucher;
            }

            set
            {
                _IsEnabledVoucher = value;
                OnPropertyChanged("IsEnabledVoucher");
            }
        }

        public bool IsEnabledVat
        {
            get
            {
                return _IsEnabledVat;
            }

            set
            {
                _IsEnabledVat = value;
                OnPropertyChanged("IsEnabledVat");
            }
        }
        public ObservableCollection<Schedule> ScheduleList
        {
            get
            {
                return _ScheduleList;
            }

            set
            {
                _ScheduleList = value;
                OnPropertyChanged("ScheduleList");
            }
        }

        public TDiscount_Rate TDiscount_Rate
        {
            get
            {
                return _TDiscount_Rate;
            }

            set
            {
                _TDiscount_Rate = value;
                OnPropertyChanged("TDiscount_Rate");
            }
        }
        /// <summary>
        /// Assigning a non-empty list also sets DiscountID to the DisID of the first item; an empty
        /// list leaves DiscountID as it was.
        /// </summary>
        public ObservableCollection<TDiscount_Rate> TableList
        {
            get
            {
                return _TableList;
            }

            set
            {
                _TableList = value;
              
                 if (TableList.Count != 0)
                {
                    DiscountID = TableList[0].DisID;
                }
              
                OnPropertyChanged("TableList");
            }
        }
        public Schedule SelectedDiscount
        {
            get
            {
                return _SelectedDiscount;
            }

            set
            {
                _SelectedDiscount = value;
                OnPropertyChanged("SelectedDiscount");
            }
        }

        /// <summary>
        /// The editor gets the result of Clone() on the chosen row, not the row object, so typing
        /// in the editor does not act on that grid entry.
        /// </summary>
        public DiscountInTotals SelectedRow
        {
            get
            {
                return _SelectedRow;
            }

            set
            {
                _SelectedRow = value;
                DiscountInTotals = (DiscountInTotals)SelectedRow.Clone();
                // Raises a DisRate change on the new editing object so controls bound to it
                // refresh the rate.
                DiscountInTotals.OnPropertyChanged("DisRate");
                OnPropertyChanged("SelectedRow");
            }
        }

        public bool RadioDiscount
        {
            get
            {
                return _RadioDiscount;
            }

            set
            {
                // Returns early when the value is unchanged, so RadioDiscountType runs only on a
                // real switch.
                if (RadioDiscount == value) return;
                _RadioDiscount = value;
                OnPropertyChanged("RadioDiscount");
                RadioDiscountType();
            }
        }


        /// <summary>
        /// Set from the first TableList item whenever TableList is assigned, and passed to
        /// SaveTotalAmount when saving.
        /// </summary>
        public int DiscountID;


        #region FUNCTIONS

   

        /// <summary>
        /// True selects discount mode, which enables rate, amount and VAT and disables the voucher;
        /// false selects voucher mode, the reverse.
        /// </summary>
        public void RadioDiscountType()
        {
            try
            {
                if (RadioDiscount)
            {
                IsEnabledRate = true;
                IsEnabledAmount = true;
                IsEnabledVoucher = false;
                IsEnabledVat = true;
            }
            else
            {
                IsEnabledRate = false;
                IsEnabledAmount = false;
                IsEnabledVoucher = true;
                IsEnabledVat = false;
            }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("RadioDiscountType", ex.Message, null, true));
            }
        }

        #endregion

        #region CONSTRUCTOR

        public SchemeByTotalAmountViewModel()
        {
            ssu = new SchemeSaveAndUpdateDAL { ConnString = GlobalClass.TConnectionString };
            // Writes the field directly, so the setter and RadioDiscountType do not run here; the
            // enabled flags keep their default false until NewMethod runs.
            _RadioDiscount = true;
            DiscountInTotals = new DiscountInTotals();
            DiscountList = new ObservableCollection<DiscountInTotals>();
            TableList = new ObservableCollection<TDiscount_Rate>(ssu.getAllTotalAmountValue());

            ScheduleList = new ObservableCollection<Schedule>(ssu.getAllScheduleList());
        }

        #endregion

        #region COMMAND



        /// <summary>
        /// Checks the edited band before it is appended. For example, GreaterThan 0 with LessThan
        /// 1000 passes, while 1000 with 1000 is rejected by the second check. Discount mode needs a
        /// non-zero rate or amount, and voucher mode needs a voucher text.
        /// </summary>
        private void ExecuteAddDiscountCommand(object obj)
        {
            if (DiscountInTotals.GreaterThan < 0 || DiscountInTotals.LessThan <= 0)
            {
                MessageBox.Show("One or more fields are empty!!");
                return;
            }

            if (DiscountInTotals.GreaterThan >= DiscountInTotals.LessThan)
            {
                MessageBox.Show("GreaterThan should not exceed or be equal to LessThan!!");
                return;
            }
            if (RadioDiscount)
            {
                if (DiscountInTotals.DisAmount == 0 && DiscountInTotals.DisRate == 0)
                {
                    MessageBox.Show("You must specify either Discount Amount or Discount Rate!!");
                    return;
                }
            }
            else
            {

                if (string.IsNullOrEmpty(DiscountInTotals.GiftVoucher))
                {
                    MessageBox.Show("You must specify the GiftVoucher Field!!");
                    return;
                }

            }
            ValidationAddDiscount();
        }

        /// <summary>
        /// Appends the edited band. When bands already exist, the new GreaterThan must not be below
        /// the highest LessThan: after 0–1000, a band starting at 1000 is accepted and one starting
        /// at 900 is rejected.
        /// </summary>
        public void ValidationAddDiscount()
        {
            if (DiscountList.Count == 0)
            {
                // With VAT flagged, the amount is reduced by its VAT share: a DisAmount of 100 and
                // a VATRate of 0.13 store 87.
                if (DiscountInTotals.VAT == 1)
                    DiscountInTotals.DisAmount = DiscountInTotals.DisAmount - (DiscountInTotals.DisAmount * GlobalSetting.VATRate);

                DiscountList.Add(DiscountInTotals);
            }
            else if (DiscountList.Count > 0)
            {
                if (DiscountList.Max(x => x.LessThan) > DiscountInTotals.GreaterThan)
                {
                    MessageBox.Show("'Greater Than field' should be greater than the previous 'Less Than field'!!");
                }
                else
                {
                    if (DiscountInTotals.VAT == 1)
                        DiscountInTotals.DisAmount = DiscountInTotals.DisAmount - (DiscountInTotals.DisAmount * GlobalSetting.VATRate);

                    DiscountList.Add(DiscountInTotals);
                }
            }

            //reset properties    
            DiscountInTotals = new DiscountInTotals();
            DiscountInTotals.PropertyChanged += TotalAmount_PropertyChanged;
            IsEnabledAmount = true;
            IsEnabledRate = true;
        }


        /// <summary>
        /// Only New mode leads to a save; in any other mode this does nothing.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {

                if(_action.Mode() == ButtonAction.New)
                {
                    SaveScheme();
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Save Method", ex.Message, null, true));
            }
        }


        /// <summary>
        /// Returns true when the user declines the confirmation and false otherwise, whether the
        /// save succeeds, fails or throws.
        /// </summary>
        internal bool SaveScheme()
        {
            try
            {

                MessageBoxResult r = MessageBox.Show("You are about to " + (_action.Mode() == ButtonAction.New ? "save new" : "update selected") + " DiscountByTotalAmount. Do you want to proceed?",
        "DiscountByTotalAmount Setup", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (r != MessageBoxResult.Yes)
                {
                    return true; 
                }
                // If no schedule is selected, reading ScheduleId throws, and the catch below
                // reports the error.
                int schdl = Convert.ToInt32(SelectedDiscount.ScheduleId);
                // One id is fetched and shared by every band row, so all bands of this scheme
                // share one DisID.
                int getDiscountId = ssu.getSchemeId();
                ObservableCollection<TDiscount_Rate> TempList = new ObservableCollection<TDiscount_Rate>();

                foreach (var item in DiscountList)
                {
                    TDiscount_Rate saveObj = new TDiscount_Rate();
                    saveObj.DisID = getDiscountId;
                    saveObj.GreaterThan = item.GreaterThan;
                    saveObj.LessThan = item.LessThan;
                    saveObj.DisRate = item.DisRate;
                    saveObj.DisAmount = item.DisAmount;
                    saveObj.SchemeName = "TotalAmount";
                    saveObj.ScheduleID = schdl;
                    saveObj.SchemeType = "TotalAmount";
                    // VAT and DIVISIONS come from the scheme-level TDiscount_Rate object, not from
                    // the band; the rate, amount and voucher come from each band.
                    saveObj.VAT = TDiscount_Rate.VAT;
                    saveObj.GiftVoucher = item.GiftVoucher;
                    saveObj.DIVISIONS = TDiscount_Rate.DIVISIONS;
                    saveObj.IsActive = 1;
                    TempList.Add(saveObj);
                }


                FunctionResponse fr = ssu.SaveTotalAmount(TempList, DiscountID);
                if (fr.status == "ok")
                {
                    MessageBox.Show("Saved sucessfully!");
                    
                    
                    SaveEnabled = false;
                    NewEnabled = true;
                    NewItemEnabled = true;
                    // After a successful save, UndoMethod reloads TableList from the database so
                    // the new scheme appears.
                    UndoMethod(null);
                }
                else
                {
                    MessageBox.Show(fr.result.ToString());
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Save Scheme", ex.Message, null, true));
            }
            return false;
        }

        /// <summary>
        /// UndoMethod turns rate, amount and voucher off, so RadioDiscountType is called afterwards
        /// to re-enable the fields for the current mode. The grid is then locked so selecting a
        /// saved scheme cannot overwrite the new entry.
        /// </summary>
        public override void NewMethod(object obj)
        {
            UndoMethod(obj);
            RadioDiscountType();
            DataGridEnabled = false;
        }

        /// <summary>
        /// Resets the editor, the band list and the schedule choice, and reloads schedules and
        /// schemes; the TableList setter also refreshes DiscountID. IsEnabledVat is left unchanged,
        /// and the method always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            try
            {
                ScheduleList = new ObservableCollection<Schedule>(ssu.getAllScheduleList());
                DiscountInTotals = new DiscountInTotals();
                DiscountInTotals.PropertyChanged += TotalAmount_PropertyChanged;
                DiscountList = new ObservableCollection<DiscountInTotals>();
                SelectedDiscount = null;
                // Gives the scheme-level object an empty ComboList.
                TDiscount_Rate = new TDiscount_Rate {ComboList = new ObservableCollection<ComboList>() };
                TableList = new ObservableCollection<TDiscount_Rate>(ssu.getAllTotalAmountValue());


                DataGridEnabled = true;
                IsEnabledAmount = false;
                IsEnabledRate = false;
                IsEnabledVoucher = false;

            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Undo Method", ex.Message, null, true));
            }

            return false;
        }


        private TDiscount_Rate _SelectedTableItem;
        /// <summary>
        /// Loads a saved scheme for display: it sets view mode, makes the row the scheme-level
        /// object, matches the schedule by comparing ScheduleId with ScheduleID as text, then
        /// rebuilds DiscountList from GetTotalList.
        /// </summary>
        private void getValueFromID(TDiscount_Rate value)
        {
            if (value == null)
                return;

            try
            {
                //reset to view
                SetAction(ButtonAction.Cancel);

                //selected scheme item    
                TDiscount_Rate = value;
              


                //get schedule item
                SelectedDiscount = ScheduleList.FirstOrDefault(x => x.ScheduleId == value.ScheduleID.ToString());

               

                // Get the list
                ObservableCollection<TDiscount_Rate> objlist = new ObservableCollection<TDiscount_Rate>(
                    ssu.GetTotalList(value.DisID));
                // If GetTotalList returns no rows, objForParent is null and reading Parent throws,
                // so the catch reports it and the grid is not rebuilt. The value returned by
                // getObjFromParent is not used here.
                TDiscount_Rate objForParent = objlist.FirstOrDefault();
                ssu.getObjFromParent(objForParent.Parent); //get parent information


                //get list for grid
                if (objlist == null)
                    return;

                DiscountList = new ObservableCollection<DiscountInTotals>();
                // Each grid band copies the bounds, rate, amount and voucher; VAT is not copied
                // into the band.
                foreach (var item in objlist)
                {
                    DiscountInTotals sta = new DiscountInTotals();
                    DiscountInTotals.PropertyChanged += TotalAmount_PropertyChanged;
                    sta.GreaterThan = item.GreaterThan;      
                    sta.LessThan = item.LessThan;            
                    sta.DisRate = item.DisRate;               
                    sta.DisAmount = item.DisAmount;          
                    sta.GiftVoucher = item.GiftVoucher;      

                    DiscountList.Add(sta);
                }

            }
            catch (Exception ex)
            {

                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("getValueFromID", ex.Message, null, true));
            }

        }

        /// <summary>
        /// Deletes by the DisID of the scheme-level object after confirmation. Status "ok" resets
        /// the view, "error" shows the result, and any other status shows nothing.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            try
            {
                // message box
                MessageBoxResult r = MessageBox.Show("Are you sure?",
                    "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (r != MessageBoxResult.Yes)
                    return;

                FunctionResponse fr = ssu.DeleteScheme(TDiscount_Rate.DisID);
                if (fr.status == "ok")
                {
                    MessageBox.Show("Deleted Successfully");
                    UndoMethod(null);
                }
                if (fr.status == "error")
                {
                    MessageBox.Show(fr.result.ToString());
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Delete Method", ex.Message, null, true));
            }
        }

        #endregion

        /// <summary>
        /// Reads DiscountInTotals rather than the sender and reacts only to DisAmount and DisRate
        /// changes.
        /// </summary>
        private void TotalAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "DisAmount" || e.PropertyName == "DisRate")
                {
                    // Both zero re-enables both inputs and leaves IsEnabledVat as it was.
                    if (DiscountInTotals.DisRate == 0 && DiscountInTotals.DisAmount == 0)
                    {
                        IsEnabledRate = true;
                        IsEnabledAmount = true;
                    }
                    else if (DiscountInTotals.DisRate != 0)
                    {
                        IsEnabledAmount = false;
                        IsEnabledVat = false;
                    }
                    else if (DiscountInTotals.DisAmount != 0)
                    {
                        IsEnabledRate = false;
                        IsEnabledVat = true;
                    }




                }

            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("TotalAmount_PropertyChanged", ex.Message, null, true));
            }
        }



        #region FIELDS

        private DiscountInTotals _DiscountInTotals;
        private ObservableCollection<DiscountInTotals> _DiscountList;
        private DiscountInTotals _SelectedRow;
        private bool _RadioDiscount;
        private bool _RadioVoucher;
        private bool _IsEnabledRate;
        private bool _IsEnabledAmount;
        private bool _IsEnabledVoucher;
        private bool _IsEnabledVat;
        private ObservableCollection<Schedule> _ScheduleList;
        private Schedule _SelectedDiscount;
        private TDiscount_Rate _TDiscount_Rate;
        private bool _DataGridEnabled;
        private ObservableCollection<TDiscount_Rate> _TableList;


        #endregion

    }
}
