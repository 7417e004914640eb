/*
 * Maps barcodes to products: the user picks a product and fills a Barcode in the entry form, then
 * Add writes it straight to the BARCODE table, one row per Add, while a grid lists the barcodes
 * handled in this session. Edit and Remove both arrive through DeleteBarCode, which tells them
 * apart by the command parameter. Edit pulls a listed barcode back into the form and remembers its
 * old code, so the next Add updates that row instead of inserting a new one. Extra per-barcode
 * columns are edited in a dialog that uses this view model as its data context. Their values ride
 * on the form's Barcode, and Add appends them to REMARKS when the copied barcode carries them.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ImsPosLibraryCore.DataAccessLayer;
using System.Windows;
using Dapper;
using POS.UserInterfaces.Configuration;

namespace POS.ViewModel.Configuration
{
    public class BarcodeMappingViewModel : POS.Library.ucEntryPartViewModel
    {
        private PBarcodeViewModel _PBarCodeVM;
       /// <summary>
       /// Product the barcode is mapped to. Add takes MENUCODE, DESCA and MCODE from it and will
       /// not run while it is null.
       /// </summary>
       private Item _SelectedItem;
        public Item SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// The barcode being entered. Add builds a separate object from it and then replaces it
        /// with a blank one, and Edit points it at a listed barcode.
        /// </summary>
        private Barcode _PBarCode;
        public Barcode PBarCode
        {
            get { return _PBarCode; }
            set
            {
                _PBarCode = value;
                OnPropertyChanged("PBarCode");
            }
        }

        /// <summary>
        /// Grid rows, kept apart from _BarcodeList. Remove takes a row out of both, but
        /// RemoveItemButtonCommand and Edit take it only out of the grid.
        /// </summary>
        private ObservableCollection<Barcode> _PBarCodeCollection;
        public ObservableCollection<Barcode> PBarCodeCollection
        {
            get { return _PBarCodeCollection; }
            set
            {
                _PBarCodeCollection = value;
                OnPropertyChanged("PBarCodeCollection");
            }
        }

        private Barcode _SelectedBarCode;
        public Barcode SelectedBarCode
        {
            get { return _SelectedBarCode; }
            set
            {
                _SelectedBarCode = value;
                OnPropertyChanged("SelectedBarCode");
            }
        }

        public PBarcodeViewModel PBarCodeVM
        {
            get { return _PBarCodeVM; }
            set
            {
                _PBarCodeVM = value;
                OnPropertyChanged("PBarCodeVM");
            }
        }

        /// <summary>
        /// Set true by NewMethod, and false by the constructor and by UndoMethod.
        /// </summary>
        private bool _EnableInterface;
        public bool EnableInterface
        {
            get { return _EnableInterface; }
            set
            {
                _EnableInterface = value;
                OnPropertyChanged("EnableInterface");
            }
        }

        /// <summary>
        /// Rows shown in the detail dialog. They are reused from one opening to the next, so
        /// ShowAdditionalInfo clears their values after each dialog.
        /// </summary>
        private ObservableCollection<BarcodeDetail> _BCodeDetails;
        public ObservableCollection<BarcodeDetail> BCodeDetails
        {
            get { return _BCodeDetails; }
            set
            {
                _BCodeDetails = value;
                OnPropertyChanged("BCodeDetails");
            }
        }

        private string _SUPCODE;
        public string SUPCODE
        {
            get { return _SUPCODE; }
            set
            {
                _SUPCODE = value;
                OnPropertyChanged("SUPCODE");
            }
        }

        private string _INVNO;
        public string INVNO
        {
            get { return _INVNO; }
            set
            {
                _INVNO = value;
                OnPropertyChanged("INVNO");
            }
        }

        private string _BATCHNO;
        public string BATCHNO
        {
            get { return _BATCHNO; }
            set
            {
                _BATCHNO = value;
                OnPropertyChanged("BATCHNO");
            }
        }

        /// <summary>
        /// Add takes the supplier and division from these properties, not from PBarCode.
        /// </summary>
        private TAcList _SupplierAccount;
        public TAcList SupplierAccount
        {
            get { return _SupplierAccount; }
            set
            {
                _SupplierAccount = value;
                OnPropertyChanged("SupplierAccount");
            }
        }

        private TDivision _Division;
        public TDivision Division
        {
            get { return _Division; }
            set
            {
                _Division = value;
                OnPropertyChanged("Division");
            }
        }

        private string _ItemCodeFocus;

        private System.DateTime? _EXPIRY;
        public System.DateTime? EXPIRY
        {
            get { return _EXPIRY; }
            set
            {
                _EXPIRY = value;
                OnPropertyChanged("EXPIRY");
            }
        }

        /// <summary>
        /// Barcodes added or edited in this session, at most one per BCODE, because Add drops any
        /// entry with the same code before adding.
        /// </summary>
        private List<Barcode> _BarcodeList;

        // The code a barcode was saved under when Edit took it into the form; Add then updates
        // that row instead of inserting another.
        private string _EditedBCode;

        private short _FocusedElement;

        public RelayCommand AddBarCodeCommand { get; set; }

        public RelayCommand RemoveItemButtonCommand { get; set; }

        public RelayCommand DeleteBCodeCommand { get; set; }

        /// <summary>
        /// Shares DeleteBarCode with DeleteBCodeCommand. The bound parameter, "Edit" or "Remove",
        /// picks the branch.
        /// </summary>
        public RelayCommand EditBCodeCommand { get; set; }

        /// <summary>
        /// A new RelayCommand is built on every read of this property.
        /// </summary>
        public RelayCommand ShowAdditionalInfoCommand
        {
            get { return new RelayCommand(ShowAdditionalInfo); }
        }

        /// <summary>
        /// Refreshes StaticCollection's product list and starts with a blank form and an empty
        /// grid. The form stays disabled until New.
        /// </summary>
        public BarcodeMappingViewModel() : base(VoucherTypeEnum.None)
        {
            StaticCollection.RefreshProductList();
            PBarCode = new Barcode();
            PBarCodeCollection = new ObservableCollection<Barcode>();
            _BarcodeList = new List<Barcode>();
            AddBarCodeCommand = new RelayCommand(AddBarCode);
            RemoveItemButtonCommand = new RelayCommand(ExecuteRemoveItemButtonCommand);
            DeleteBCodeCommand = new RelayCommand(DeleteBarCode);
            EditBCodeCommand = new RelayCommand(DeleteBarCode);
            PBarCodeVM = new PBarcodeViewModel();
            EnableInterface = false;
        }

        /// <summary>
        /// Drops the row only from the grid. _BarcodeList and the saved BARCODE row are left as
        /// they are.
        /// </summary>
        private void ExecuteRemoveItemButtonCommand(object obj)
        {
            PBarCodeCollection.Remove((Barcode)obj);
        }

        /// <summary>
        /// Any parameter string other than "Remove" or "Edit" does nothing. The Remove branch needs
        /// a selected row whose BCODE is present in _BarcodeList.
        /// </summary>
        private void DeleteBarCode(object obj)
        {
            if (obj.ToString() == "Remove")
            {
                _BarcodeList.Remove(_BarcodeList.First(x => x.BCODE == SelectedBarCode.BCODE));
                PBarCodeCollection.Remove(SelectedBarCode);
                return;
            }
            if (obj.ToString() == "Edit")
            {
                // Sets the backing field and raises the change by hand, so the form now edits the
                // very object that was listed. The old code is kept for the UPDATE in SaveBarCode.
                _PBarCode = SelectedBarCode;
                _EditedBCode = SelectedBarCode?.BCODE;
                // The row leaves the grid but stays in _BarcodeList, where the next Add replaces
                // it by code.
                PBarCodeCollection.Remove(_SelectedBarCode);
                OnPropertyChanged("PBarCode");
            }
        }

        private void ShowAdditionalInfo(object obj)
        {
            // Values already on the form's barcode take priority: each is copied onto the row with
            // the same COLUMN_NAME, so BCodeDetails must already hold a row for every such name.
            if (PBarCode.BCodeDetails != null && PBarCode.BCodeDetails.Count > 0)
            {
                foreach (var bd in PBarCode.BCodeDetails)
                {
                    BCodeDetails.First(x => x.COLUMN_NAME == bd.COLUMN_NAME).VALUE = bd.VALUE;
                }
            }
            else if (!string.IsNullOrEmpty(PBarCode.MCODE))
            {
                // Otherwise the rows come from the database for this product and barcode.
                BCodeDetails = new ObservableCollection<BarcodeDetail>(new ProductSaveAndUpdate().GetBarcodeDetails(PBarCode.MCODE, PBarCode.BCODE));
            }
            else
            {
                // Without a product code the dialog opens with no rows.
                BCodeDetails = new ObservableCollection<BarcodeDetail>();
            }
            // The dialog binds to this view model and edits the BCodeDetails rows in place.
            wBarcodeDetail wBarCodeDetail = new wBarcodeDetail() { DataContext = this };
            wBarCodeDetail.ShowDialog();
               
            if (wBarCodeDetail.DialogResult.Value)
            {
                // On OK, new BarcodeDetail objects are copied out so the values survive the
                // clearing below.
                PBarCode.BCodeDetails = new List<BarcodeDetail>();
                foreach (var barcode in BCodeDetails)
                {
                    PBarCode.BCodeDetails.Add(new BarcodeDetail()
                    {
                        COLUMN_NAME = barcode.COLUMN_NAME,
                        DATA_TYPE = barcode.DATA_TYPE,
                        COL_LENGTH = barcode.COL_LENGTH,
                        VALUE = barcode.VALUE
                    });
                }
            }

            // Clears the shared rows whatever the dialog result, so the next opening starts blank
            // unless the form's barcode carries its own values.
            foreach (var barCode in BCodeDetails)
            {
                barCode.VALUE = null;
            }

        }

        /// <summary>
        /// Builds a new Barcode from the entry form and the selected product, saves it and resets
        /// the form. Refused until a product is selected.
        /// </summary>
        private void AddBarCode(object args)
        {
            if (PBarCode.BCODE == null)
            {
                MessageBox.Show("Please enter barcode!!");
                return;
            }
            if (SelectedItem == null)
            {
                MessageBox.Show("Please select product!!");
                return;
            }

            // A separate Barcode is built so that the listed row is not the form object reset at
            // the end. The listed fields are set explicitly, with product fields taken from
            // SelectedItem.
            var item = GlobalClass.CopyPropertyValues(PBarCode, new Barcode());
            item.BCODE = PBarCode.BCODE;
            item.UNIT = PBarCode.UNIT;
            item.SRATE = PBarCode.SRATE;
            item.SupplierAccount = SupplierAccount;
            item.INVNO = PBarCode.INVNO;
            item.BATCHNO = PBarCode.BATCHNO;
            item.Division = Division;
            item.EXPIRY = PBarCode.EXPIRY;
            item.REMARKS = PBarCode.REMARKS;
            item.ItemMenucode = SelectedItem.MENUCODE;
            item.ItemName = SelectedItem.DESCA;
            item.MCODE = SelectedItem.MCODE;
            // Each detail value is appended to REMARKS followed by a pipe. For example, REMARKS
            // "new" with values "red" and "L" becomes "newred|L|".
            if (item.BCodeDetails != null)
            {
                foreach (var barcode in item.BCodeDetails)
                {
                    item.REMARKS += barcode.VALUE + "|";
                }
            }

            // The row is listed before the save, so it stays in the grid even when the save
            // reports failure.
            PBarCodeCollection.Add(item);
            // Only the new barcode is saved: those listed before it were saved by their own Add.
            SaveBarCode(new ObservableCollection<Barcode> { item });
            // Keeps one entry per code: editing "A" and adding it again replaces the old "A"
            // entry.
            if (_BarcodeList.Any(x => x.BCODE == item.BCODE))
            {
                _BarcodeList.Remove(_BarcodeList.First(x => x.BCODE == item.BCODE));
            }
            _BarcodeList.Add(item);
            // A blank form for the next barcode, set after SaveBarCode has already called
            // ExecuteUndo on success.
            PBarCode = new Barcode();
        }

        /// <summary>
        /// Runs after the product code field loses focus. Once a product with a MENUCODE is chosen,
        /// the code and description fields are skipped. The unit field is skipped when only the
        /// default unit is allowed or the product has exactly one alternate unit. Without
        /// PRateEditRight the rate field is skipped.
        /// </summary>
        private void ExecuteItemCodeFocusLostEvent(object obj)
        {
            isFocusable();
            if (productObj == null) return;
            if (!string.IsNullOrEmpty(productObj.MENUCODE))
            {
                ItemCodeFocus = "None";
                Description = "None";

                if (!Library.LocalSettings.OnlyDefaultUnitInPurchase && productObj.AlternateUnits.Count == 1)
                {
                    UnitFocus = "None";
                }

                if (Library.LocalSettings.OnlyDefaultUnitInPurchase)
                {
                    UnitFocus = "None";
                }
                if (!Library.LocalSettings.PRateEditRight) { RateFocus = false; }
            }
        }

        /// <summary>
        /// Only enables the form; nothing is reset here.
        /// </summary>
        public override void NewMethod(object obj)
        {
            EnableInterface = true;
        }

        /// <summary>
        /// Blanks the form and forgets the edited code, so the next Add inserts a new row, then
        /// disables the form.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            PBarCode = new Barcode();
            _EditedBCode = null;
            EnableInterface = false;
            return false;
        }

        /// <summary>
        /// Opens its own connection and returns 0 on every path, reporting the outcome only through
        /// message boxes.
        /// </summary>
        public int SaveBarCode(ObservableCollection<Barcode> ListOfProductsWithBarcode)
        {
            using (var connection = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                connection.Open();
                // The UPDATE runs first against the old code. @@ROWCOUNT 0 means nothing matched,
                // including when @OLDBCODE is null, and only then is a row inserted. Editing "A"
                // into "B" updates row "A" and inserts nothing. BCODEID is the largest existing id
                // plus one, so an empty table gives 1. The UPDLOCK and HOLDLOCK hints lock the
                // rows read for the maximum. Dapper runs the statement once per list element and
                // sums the affected rows.
                try
                {
                    // A barcode taken in by Edit updates the row saved under its old code; any other is inserted.
                    string query = @"UPDATE BARCODE SET BCODE = @BCODE, MCODE = @MCODE, UNIT = @UNIT, SUPCODE = @SUPCODE, BATCHNO = @BATCHNO, EXPIRY = @EXPIRY, INVNO = @INVNO, DIV = @DIV, SRATE = @SRATE, REMARKS = @REMARKS WHERE BCODE = @OLDBCODE
                                        IF @@ROWCOUNT = 0
                                        INSERT INTO BARCODE(BCODE, MCODE, UNIT, ISSUENO, EDATE, BCODEID, SUPCODE, BATCHNO, EXPIRY, INVNO, DIV, FYEAR, SRATE, REMARKS)
                                        VALUES (@BCODE, @MCODE, @UNIT, @ISSUENO, @EDATE, (SELECT ISNULL(MAX(BCODEID), 0) + 1 BCODEID from BARCODE WITH (UPDLOCK, HOLDLOCK)), @SUPCODE, @BATCHNO, @EXPIRY, @INVNO, @DIV, @FYEAR, @SRATE, @REMARKS)";
                    // A barcode mapped here is issued by no voucher (ISSUENO) and dated today in the current fiscal year.
                    if (connection.Execute(query, ListOfProductsWithBarcode.Select(b => new { b.BCODE, b.MCODE, b.UNIT, ISSUENO = (string)null, EDATE = System.DateTime.Today,
                        b.SUPCODE, b.BATCHNO, b.EXPIRY, b.INVNO, b.DIV, FYEAR = GlobalClass.CurFiscalYear.PhiscalID, b.SRATE, b.REMARKS, OLDBCODE = _EditedBCode })) > 0)
                    {
                        // Any affected row counts as success. With several barcodes in the list,
                        // one saved row is enough.
                        System.Windows.MessageBox.Show("Barcode saved succefully");
                        FocusedElement = 1;
                        ExecuteUndo(null);
                        return 0;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Barcode not saved");
                        return 0;
                    }
                }
                catch (System.Exception Ex)
                {
                    // Database errors are shown, not rethrown. The barcode already added to the
                    // grid stays there.
                    MessageBox.Show(Ex.Message);
                    return 0;
                }
            }
        }
    }
}
