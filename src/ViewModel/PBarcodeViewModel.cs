/*
 * Manages the barcodes of one product. LoadBarCode fetches them and resolves each one's supplier
 * and division. PBarCode acts as the entry form: AddBarCode copies it into PBarCodeCollection and
 * _BarcodeList, then resets the form. A single handler performs both Remove and Edit, and a
 * database transaction check decides whether a barcode may be removed or its code changed.
 * ShowAdditionalInfo opens a dialog bound to this view model to fill extra detail columns, which
 * are stored on the form's barcode.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NPOI.Util;
using POS.UserInterfaces.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
  public class PBarcodeViewModel: BaseViewModel
    {
               
        private Barcode _PBarCode;
        public Barcode PBarCode
        {
            get { return _PBarCode; }
            set { _PBarCode = value; OnPropertyChanged("PBarCode"); }
        }
        private Barcode _SelectedBarCode;
        public Barcode SelectedBarCode
        {
            get { return _SelectedBarCode; }
            set { _SelectedBarCode = value; OnPropertyChanged("SelectedBarCode"); }
        }
        
        private List<Account> _SupACLIST;

        private string _Sup_Code ;
        public string Sup_Code
        {
            get { return _Sup_Code; }
            set { _Sup_Code = value; OnPropertyChanged("Sup_Code"); }
        }

        private string _Sup_ACID;

        public string Sup_ACID
        {
            get { return _Sup_ACID; }
            set { _Sup_ACID = value; OnPropertyChanged("Sup_ACID"); }
        }

        private ObservableCollection<Barcode> _PBarCodeCollection;
        public ObservableCollection<Barcode> PBarCodeCollection
        {
            get { return _PBarCodeCollection; }
            set { _PBarCodeCollection = value; OnPropertyChanged("PBarCodeCollection"); }
        }

        private bool _BarcodeEnabled=true ;

        public bool BarcodeEnabled
        {

            get { return _BarcodeEnabled; }
            set { _BarcodeEnabled = value; OnPropertyChanged("BarcodeEnabled"); }
        }

        private ObservableCollection<BarcodeDetail> _BCodeDetails;

        public ObservableCollection<BarcodeDetail> BCodeDetails
        {
            get { return _BCodeDetails; }

            set { _BCodeDetails = value; OnPropertyChanged("BCodeDetails"); }
        }




        /// <summary>
        /// Working list kept beside PBarCodeCollection. A barcode taken out for editing leaves the
        /// visible collection but stays here until it is re-added or replaced.
        /// </summary>
        private List<Barcode> _BarcodeList;


        public PBarcodeViewModel()
        {
            PBarCode = new Barcode();
            PBarCodeCollection = new ObservableCollection<Barcode>();
            _BarcodeList = new List<Barcode>();
            AddBarCodeCommand = new RelayCommand(AddBarCode, Can_AddBarcode);
            DeleteBCodeCommand = new RelayCommand(DeleteBarCode, Can_DelExecute);
            // Edit runs the same handler as Delete; the command parameter string picks the branch.
            EditBCodeCommand = new RelayCommand(DeleteBarCode, Can_EditExecute);
        }

        /// <summary>
        /// The collections start empty and are replaced when LoadBarCode finishes.
        /// </summary>
        public PBarcodeViewModel(String MCODE)
        {
            PBarCode = new Barcode();
            PBarCodeCollection = new ObservableCollection<Barcode>();
            _BarcodeList = new List<Barcode>();
            // LoadBarCode is async void, so this constructor cannot wait for it, and load errors
            // surface only as a message box.
            LoadBarCode(MCODE);
            AddBarCodeCommand = new RelayCommand(AddBarCode, Can_AddBarcode);
            DeleteBCodeCommand = new RelayCommand(DeleteBarCode, Can_DelExecute);
            EditBCodeCommand = new RelayCommand(DeleteBarCode, Can_EditExecute);
        }


        public async void LoadBarCode(string MCODE)
        {
            try
            {


                FunctionResponse objFr = await new ProductSaveAndUpdate() { ConnString = GlobalClass.TConnectionString }.GetProductBarcodeByMCode(MCODE);
                // If result is not a sequence of Barcode, the List constructor throws. The catch
                // then shows the message and leaves the empty collections in place.
                _BarcodeList = new List<Barcode>(objFr.result as IEnumerable<Barcode>);
                PBarCodeCollection = new ObservableCollection<Barcode>(_BarcodeList);
                foreach (Barcode item in PBarCodeCollection)
                {

                    // FirstOrDefault leaves SupplierAccount or Division null when no match exists
                    // in the static lists.
                    item.SupplierAccount = StaticCollection.SupplierList.FirstOrDefault(x => x.ACID == item.SUPCODE);
                    item.Division = StaticCollection.DivisionList.FirstOrDefault(x => x.INITIAL == item.DIV);
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void AddBarCode(object args)
        {
            // The duplicate check covers only the visible collection, so re-adding a barcode taken
            // out for editing passes.
            if (PBarCodeCollection.Any(x => x.BCODE == PBarCode.BCODE))
            {
                MessageBox.Show("Barcode already added in the list.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The detail list, supplier and division are reassigned after the copy so the new row
            // holds the same objects as the form.
            Barcode Bcode = GlobalClass.CopyPropertyValues(PBarCode, new Barcode());
            Bcode.BCodeDetails = PBarCode.BCodeDetails;
            Bcode.SupplierAccount = PBarCode.SupplierAccount;
            Bcode.Division = PBarCode.Division;
            Bcode.REMARKS = string.Empty;
            if (Bcode.BCodeDetails != null)
            {
                foreach (var item in Bcode.BCodeDetails)
                {

                    // Joins the detail values with a trailing separator. Values "Red" and "XL"
                    // give "Red|XL|", and a null value adds just "|".
                    Bcode.REMARKS += ((object)item.VALUE)?.ToString() + "|";
                }
            }
            PBarCodeCollection.Add(Bcode);
            // Drops an entry with the same code, such as the one being edited, so _BarcodeList
            // holds one entry per BCODE.
            if (_BarcodeList.Any(x => x.BCODE == Bcode.BCODE)) _BarcodeList.Remove(_BarcodeList.First(x => x.BCODE == Bcode.BCODE));
            _BarcodeList.Add(Bcode);
            // The form gets a new object, so later edits do not alter the row just added.
            PBarCode = new Barcode();
            BarcodeEnabled = true;
        }

        private bool Can_AddBarcode(object args)

        {
            // Adding requires both a barcode value and a unit.
            if (PBarCode.BCODE == string.Empty || PBarCode.BCODE==null) { return false; }
            if (string.IsNullOrEmpty(PBarCode.UNIT)) { return false; }

            return true;
        }

        private void DeleteBarCode(Object obj)
        {
            try
            {
                ProductSaveAndUpdate objPd = new ProductSaveAndUpdate();
                if (obj.ToString() == "Remove")
                {
                    if (!objPd.CheckBarcodeTransaction(SelectedBarCode.MCODE, SelectedBarCode.BCODE))
                    {
                        MessageBox.Show("Selected barcode cannot be removed.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    // First throws if the selection is missing from _BarcodeList, and the catch
                    // reports it in a message box.
                    _BarcodeList.Remove(_BarcodeList.First(x => x.BCODE == SelectedBarCode.BCODE));
                    PBarCodeCollection.Remove(SelectedBarCode);
                }
                else if (obj.ToString() == "Edit")
                {
                    // The barcode field stays editable only when CheckBarcodeTransaction returns
                    // true, the same result that permits removal.
                    BarcodeEnabled =objPd.CheckBarcodeTransaction(SelectedBarCode.MCODE, SelectedBarCode.BCODE);
                    // Setting the backing field and raising the event by hand puts the selected
                    // row itself into the form. It leaves the visible list until AddBarCode puts a
                    // copy back.
                    this._PBarCode = SelectedBarCode;
                    PBarCodeCollection.Remove(_SelectedBarCode);
                    OnPropertyChanged("PBarCode");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public bool Can_DelExecute(Object Par)
        {
            return SelectedBarCode != null;
        }
        private bool Can_EditExecute(Object obj)
        {
            // Editing is allowed only when GlobalClass.CompareObject reports the form as matching
            // a new Barcode.
            return SelectedBarCode != null && GlobalClass.CompareObject(PBarCode,new Barcode());
        }

        private void ShowAdditionalInfo(Object obj)
        {
            if (PBarCode.BCodeDetails != null && PBarCode.BCodeDetails.Count > 0)
            {
                foreach (var bd in PBarCode.BCodeDetails)
                {
                    // Copies saved values into the existing detail rows by column name. First
                    // throws if BCodeDetails lacks a column or has not been set.
                    BCodeDetails.First(x => x.COLUMN_NAME == bd.COLUMN_NAME).VALUE = bd.VALUE;
                }
            }
            else if (!string.IsNullOrEmpty(PBarCode.MCODE))
            {
                ProductSaveAndUpdate objPsu = new ProductSaveAndUpdate();
                BCodeDetails = new ObservableCollection<BarcodeDetail>(objPsu.GetBarcodeDetails(PBarCode.MCODE, PBarCode.BCODE));
            }
            else
            {
                // The collection holds the same detail objects as the static list, so the clearing
                // loop below also clears those shared objects.
                BCodeDetails = new ObservableCollection<BarcodeDetail>(StaticCollection.BCodeDetails);
            }
            wBarcodeDetail objAD = new wBarcodeDetail() { DataContext = this };
            objAD.ShowDialog();
            if (objAD.DialogResult == true)
            {
                PBarCode.BCodeDetails = new List<BarcodeDetail>();
                foreach (var item in BCodeDetails)
                {
                    // Fresh objects are stored so the barcode keeps its values after the loop
                    // below nulls the dialog rows.
                    PBarCode.BCodeDetails.Add(new BarcodeDetail() { COLUMN_NAME = item.COLUMN_NAME, DATA_TYPE = item.DATA_TYPE, COL_LENGTH = item.COL_LENGTH, VALUE = item.VALUE });
                }
            }
            foreach (var item in BCodeDetails)
            {
                // Runs whether or not the dialog was confirmed, leaving the rows blank for the
                // next opening.
                item.VALUE =null;
            }
        }


        public RelayCommand AddBarCodeCommand { get; set; }
        public RelayCommand DeleteBCodeCommand { get; set; }
        public RelayCommand EditBCodeCommand { get; set; }
        /// <summary>
        /// Each read of this property creates a new command object.
        /// </summary>
        public RelayCommand ShowAdditionalInfoCommand { get { return new RelayCommand(ShowAdditionalInfo); } }

    }
}
