/*
 * Lists the vehicle rows of an item from BARCODE_DETAIL, limited to rows with a purchase voucher,
 * and lets the user edit and save one vehicle's registration, chassis, color and model. Setting
 * SelectedProduct runs the detail command, which fills Vehicles. Selecting a row sets vObj, whose
 * setter copies the row into BindObj and turns on Edit. The Edit command turns on Save.
 * ExecuteSave updates the row matching BindObj's MCODE and barcode, then clears SelectedProduct,
 * which empties the list and turns both flags off.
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
    public class VehicleCustomizeViewModel : BaseViewModel
    {
        private TrnProd _TrnProdObj;
        private Vehicle _vObj;
        public TrnMainBaseModel _TrnMainBaseModelObj;
        private ObservableCollection<Vehicle> _Vehicles;
        private bool _SaveEnabled;
        private bool _EditEnabled;
        private Vehicle _bindObj;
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
        /// Every assignment rebuilds BindObj from the new row and resets the flags to Edit on and
        /// Save off, so Edit must be pressed again before saving.
        /// </summary>
        public Vehicle vObj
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
        /// <summary>
        /// Raises a change notification on each set, so the Save control's enabled state follows
        /// the flag.
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                return _SaveEnabled;
            }
            set
            {
                _SaveEnabled = value;
                OnPropertyChanged(nameof(SaveEnabled));
            }
        }
        public bool EditEnabled
        {
            get
            {
                return _EditEnabled;
            }
            set
            {
                _EditEnabled = value;
                OnPropertyChanged(nameof(EditEnabled));
            }
        }
        public Vehicle BindObj
        {
            get => _bindObj;
            set
            {
                _bindObj = value;
                OnPropertyChanged(nameof(BindObj));
            }
        }
        public string SelectedProduct
        {
            get => _SelectedProduct;
            set
            {
                _SelectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));

                // Null clears the row, the list and both flags. Any other value immediately
                // queries that item's vehicles.
                if (_SelectedProduct == null)
                {

                    vObj = new Vehicle();
                    Vehicles = null;
                    SaveEnabled = false;
                    EditEnabled = false;
                }
                else
                {
                    VehiclesDetailEntryCommand.Execute(SelectedProduct);
                }
            }
        }
        public List<TMenuitem> VehicleList
        {
            get
            {
                return ProductList.Where(x => x.PTYPE == 4).ToList();
            }
        }
        public ObservableCollection<Vehicle> Vehicles
        {
            get => _Vehicles;
            set
            {
                _Vehicles = value;
                OnPropertyChanged(nameof(Vehicles));
            }
        }

        #endregion

        #region RelayCommand
        public RelayCommand VehiclesDetailEntryCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        public RelayCommand LoadCommand { get; set; }

        #endregion
        public VehicleCustomizeViewModel()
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
        /// obj is the item's MCODE, passed by both the product setter and the Search command. Any
        /// exception is shown in a message box and turns Save off.
        /// </summary>
        private void ExecuteVehiclesDetailEntryCommand(object obj)
        {
            try
            {
                if (vObj != null)
                {
                    // Assigning a blank Vehicle through the setter rebuilds BindObj from it, so a
                    // vehicle of the previous item cannot stay in the edit form.
                    vObj = new Vehicle();
                }

                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // The aliases rename columns to the Vehicle property names Dapper maps by,
                    // such as VEHICLECHASISNO to ChasisNumber.
                    var sQuery = "SELECT  BARCODE,MCODE,VEHICLEREGISTRATIONNO RegistrationNumber,VEHICLECHASISNO ChasisNumber,VEHICLEENGINENO EngineNumber, COLOR Color,VEHICLEMODEL Model,VEHICLEREMARKS Remarks,DELIVERY_VOUCHER FROM BARCODE_DETAIL WHERE MCODE=@MCODE AND VEHICLEPURCHASEVOUCHER IS NOT NULL";
                    Vehicles = new ObservableCollection<Vehicle>(conn.Query<Vehicle>(sQuery, new { MCODE = Convert.ToString(obj) }));
                    EditEnabled = true;
                }
                if (Vehicles == null)
                {
                    
                    MessageBox.Show("Vehicles Not Found...");
                    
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
        protected override void ExecuteSave(object obj)
        {
            if (vObj == null)
            {
                MessageBox.Show("Cannot find a vehicle!");
                return;
            }
            else
            {


                if (MessageBox.Show("Do you want to update this vehicle?", "Vehicle Configure", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    try
                    {
                    using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                    {

                        // The row is matched by its item and barcode, so only the selected
                        // vehicle is updated.
                        var sQuery = "update BARCODE_DETAIL set VEHICLECHASISNO = @ChasisNumber, VEHICLEREGISTRATIONNO= @RegistrationNumber" +
                            " ,COLOR= @COLOR,VEHICLEMODEL= @Model where MCODE = @MCODE AND BARCODE = @Barcode";

                        // Parameters are taken from BindObj's properties, so the edited copy is
                        // written. Engine number and remarks are copied into BindObj but are not
                        // part of this update.
                        conn.Query<Vehicle>(sQuery, BindObj);

                        // In this reset order, the vObj assignment turns Edit on, the next line
                        // turns Save on, and then the SelectedProduct setter clears both. The
                        // screen ends with no list and both flags off.
                        vObj = new Vehicle();


                        SaveEnabled = true;


                        Vehicles = null;
                        SelectedProduct = null;




                        MessageBox.Show("Updated sucessfully!");
                    }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the editable fields, the engine number and the MCODE and barcode that key the
        /// update.
        /// </summary>
        private void selectedTablerows()
        {
            if (vObj != null)
            {
                var vehicle = new Vehicle();
                vehicle.EngineNumber = vObj.EngineNumber;
                vehicle.MCODE = vObj.MCODE;
                vehicle.Barcode = vObj.Barcode;
                vehicle.ChasisNumber = vObj.ChasisNumber;
                vehicle.Color = vObj.Color;
                vehicle.RegistrationNumber = vObj.RegistrationNumber;
                vehicle.Model = vObj.Model;
                vehicle.Remarks = vObj.Remarks;
                // BindObj is assigned only after every field is filled, so its single change
                // notification delivers the complete copy to the form.
                BindObj = vehicle;
            }
        }

        /// <summary>
        /// Wired to EditCommand in the constructor. It turns Save on and Edit off when a row object
        /// exists, and otherwise asks for a selection.
        /// </summary>
        private void ExecuteEdit(object obj)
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
