/*
 * Lets a user pick an item, list its batch price rows from BATCHPRICE_MASTER, and edit and save
 * one row's dates and prices. Setting SelectedProduct runs the detail command, which loads the
 * item's batches into BatchList. Selecting a row sets vObj, whose setter copies it into BindObj
 * and turns on Edit. The Edit command then turns on Save. ExecuteSave derives the before-tax rates
 * from MRP, writes BindObj back keyed by MCODE and BATCHCODE, and clears SelectedProduct, whose
 * setter resets the list and both flags.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using System.Collections.Generic;
using System.Windows;

namespace POS.ViewModel
{
    public class BatchEditViewModel : BaseViewModel
    {
        private TrnProd _TrnProdObj;
        private TBatch _vObj;
        public TrnMainBaseModel _TrnMainBaseModelObj;
        private ObservableCollection<TBatch> _BatchList;
        private bool _SaveEnabled;
        private bool _EditEnabled;
        /// <summary>
        /// Holds the separate copy of the selected row that the form edits and ExecuteSave writes,
        /// so unsaved edits never change the row object held in BatchList.
        /// </summary>
        private TBatch _bindObj;
        private string _SelectedProduct;

        #region Properties
        public TrnProd TrnProdObj
        {
            get => _TrnProdObj;
            set
            {
                _TrnProdObj = value;
                OnPropertyChanged(nameof(TrnProdObj));
            }
        }
        /// <summary>
        /// Every assignment, including the blank TBatch set on reset, rebuilds BindObj and puts the
        /// screen back to Edit on and Save off. A new selection therefore always needs Edit pressed
        /// again before it can be saved.
        /// </summary>
        public TBatch vObj
        {
            get => _vObj;
            set
            {
                _vObj = value;
                OnPropertyChanged(nameof(vObj));
                selectedTablerows();
                EditEnabled = true;
                SaveEnabled = false;
            }
        }
        public TrnMainBaseModel TrnMainBaseModelObj
        {
            get => _TrnMainBaseModelObj;
            set
            {
                _TrnMainBaseModelObj = value;
                OnPropertyChanged(nameof(TrnMainBaseModelObj));
            }
        }
        public TBatch BindObj
        {
            get => _bindObj;
            set
            {
                _bindObj = value;
                OnPropertyChanged(nameof(BindObj));
            }
        }
        /// <summary>
        /// Setting null clears the row, the list and both flags. Any other value immediately
        /// queries that item's batches through the detail command.
        /// </summary>
        public string SelectedProduct
        {
            get => _SelectedProduct;
            set
            {
                _SelectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));

                if (_SelectedProduct == null)
                {

                    vObj = new TBatch();
                    BatchList = null;
                    SaveEnabled = false;
                    EditEnabled = false;
                }
                else
                {
                    VehiclesDetailEntryCommand.Execute(SelectedProduct);
                }
            }
        }
        /// <summary>
        /// Recomputed from ProductList on every read, keeping only items whose PTYPE is 4.
        /// </summary>
        public List<TMenuitem> VehicleList
        {
            get
            {
                return ProductList.Where(x => x.PTYPE == 4).ToList();
            }
        }
        public ObservableCollection<TBatch> BatchList
        {
            get => _BatchList;
            set
            {
                _BatchList = value;
                OnPropertyChanged(nameof(BatchList));
            }
        }

        #endregion

        #region RelayCommand
        public RelayCommand VehiclesDetailEntryCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        public RelayCommand LoadCommand { get; set; }

        #endregion
        public BatchEditViewModel()
        {
            TrnMainBaseModelObj = new TrnMainBaseModel();

            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);
            SearchCommand = new RelayCommand(ExecuteSearch);
            LoadCommand = new RelayCommand(ExecuteLoadCommand);

            SaveCommand = new RelayCommand(ExecuteSave);
            EditCommand = new RelayCommand(ExecuteEdit);

            SaveEnabled = false;
            EditEnabled = false;
        }

        private void ExecuteSearch(object obj)
        {
            ExecuteVehiclesDetailEntryCommand(SelectedProduct);
        }

        /// <summary>
        /// Runs for both a product change and the Search command. obj is the item's MCODE. If obj
        /// is null, ToString throws and the catch below shows the exception message.
        /// </summary>
        private void ExecuteVehiclesDetailEntryCommand(object obj)
        {
            try
            {
                if (vObj != null)
                {
                    // Assigning a blank row through the setter also rebuilds BindObj from that
                    // blank row and resets the Edit and Save flags. This keeps a row from the
                    // previous item from being edited.
                    vObj = new TBatch();
                }

                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var sQuery = "SELECT  MCODE, BATCHCODE, MFGDATE, EXPDATE, MRP, SELLRATEBEFORETAX, W_MRP, W_SELLRATEBEFORETAX FROM BATCHPRICE_MASTER WHERE MCODE = @MCODE";
                    // Dapper maps each selected column onto the TBatch property of the same name.
                    // An item with no batches yields an empty collection.
                    BatchList = new ObservableCollection<TBatch>(conn.Query<TBatch>(sQuery,
                        new { MCODE = obj.ToString() }));
                    EditEnabled = true;
                }
                if (BatchList == null)
                {

                    MessageBox.Show("Batch Not Found...");

                    EditEnabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                SaveEnabled = false;
            }
        }

        private void ExecuteLoadCommand(object obj)
        {

            selectedTablerows();


        }
        /// <summary>
        /// Writes BindObj, not vObj, so the saved values are the edited copy. It runs only after
        /// the Yes answer on the confirmation box.
        /// </summary>
        protected override void ExecuteSave(object obj)
        {
            if (BindObj == null)
            {
                MessageBox.Show("Cannot find the Batch");
                return;
            }
            else
            {


                if (MessageBox.Show("Do you want to update this Batch?", "Batch Update", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // A code missing from ProductList (no batch chosen) counts as an item without VAT.
                    if (ProductList.FirstOrDefault(x => x.MCODE == BindObj.MCODE)?.VAT == 1)
                    {
                        BindObj.SELLRATEBEFORETAX = BindObj.MRP / GlobalSetting.VatConRate;
                        BindObj.W_SELLRATEBEFORETAX = BindObj.W_MRP / GlobalSetting.VatConRate;
                    }
                    else
                    {
                        BindObj.SELLRATEBEFORETAX = BindObj.MRP;
                        BindObj.W_SELLRATEBEFORETAX = BindObj.W_MRP;
                    }

                    using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                    {

                        var sQuery = "update BATCHPRICE_MASTER set MFGDATE=@MFGDATE, EXPDATE= @EXPDATE, MRP = @MRP, SELLRATEBEFORETAX = @SELLRATEBEFORETAX, W_MRP = @W_MRP, W_SELLRATEBEFORETAX = @W_SELLRATEBEFORETAX where MCODE = @MCODE AND BATCHCODE = @BATCHCODE";

                        // Dapper takes @MCODE, @BATCHCODE and the other parameters from BindObj's
                        // properties of the same names. Only the one batch row of that item is
                        // changed.
                        conn.Execute(sQuery, BindObj);

                        // In this reset order, the vObj assignment turns Edit on, the next line
                        // turns Save on, and then the SelectedProduct setter clears both. The
                        // screen ends with both off and no list shown.
                        vObj = new TBatch();


                        SaveEnabled = true;


                        BatchList = null;
                        SelectedProduct = null;




                        MessageBox.Show("Updated sucessfully!");
                    }
                }
            }
        }

        /// <summary>
        /// Copies field by field into a new object instead of sharing vObj, so that edits made in
        /// the form stay apart from the listed row.
        /// </summary>
        private void selectedTablerows()
        {
            if (vObj != null)
            {
                BindObj = new TBatch();
                BindObj.MCODE = vObj.MCODE;
                BindObj.BATCHCODE = vObj.BATCHCODE;
                BindObj.MRP = vObj.MRP;
                BindObj.MFGDATE = vObj.MFGDATE;
                BindObj.EXPDATE = vObj.EXPDATE;
                BindObj.SELLRATEBEFORETAX = vObj.SELLRATEBEFORETAX;
                BindObj.W_MRP = vObj.W_MRP;
                BindObj.W_SELLRATEBEFORETAX = vObj.W_SELLRATEBEFORETAX;
            }
        }

        /// <summary>
        /// Switches the screen from browsing to editing. Save is turned on only when a row object
        /// exists, and Edit is turned off until the next selection.
        /// </summary>
        protected override void ExecuteEdit(object obj)
        {
            if (vObj == null)
            {
                MessageBox.Show("Please select table value first!");
                SaveEnabled = false;
            }
            else
            {
                SaveEnabled = true;
                EditEnabled = false;
            }

        }
    }

}
