/*
 * Edits a contract price list, which is a header (ContractPriceMaster) with a name, a date range
 * and an id, plus grid rows (ContractPrice) that each give one item a percentage or flat discount.
 * Choosing an item sets Mrp, and the discount setters recompute NewRate from it. ExecuteAdd turns
 * the entry fields into a grid row, and ExecuteLoadGridData moves a row back into the fields for
 * editing. ExecuteLoad fetches an existing header's active rows, and ExecuteImport fills rows from
 * a spreadsheet. ExecuteSave merges header and rows into SQL Server in one transaction, then
 * resets the form and reloads the header list.
 */
using System;


using ImsPosLibrary.Helpers;
using POS.Models;

using ImsPosLibraryCore.Helper;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using Dapper;
using System.Linq;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using System.Windows;
using System.Data;
using ExcelDataReader;
using Syncfusion.XlsIO;
using Newtonsoft.Json;
using POS.Library;

namespace POS.ViewModel.Utilities
{
    public class ContractPriceMasterViewModel : BaseViewModel
    {
        private ObservableCollection<ContractPrice> _ContractPriceList;
        private ContractPriceMaster _CPMaster;
        private TMenuitem _selectedItem;
        private ContractPrice _SelectedPricingItem;
        private ObservableCollection<ContractPriceMaster> _ContactPriceNameList;
        /// <summary>
        /// These public fields are read and written in this class only through the matching
        /// properties, whose setters raise change notices and recompute NewRate.
        /// </summary>
        public string _DISCOUNTMODE;
        public decimal _DISCOUNT;
        public decimal _FLATRATEDISCOUNT;
        private bool _EnableFlatRateMode;
        private bool _EnableDiscountMode;
        private decimal _Mrp;
        private decimal _NewRate;
        /// <summary>
        /// Holds the last sheet read by ExecuteImport; convertDataTableToObsCollection builds the
        /// grid rows from it.
        /// </summary>
        private DataTable _dataTable;

        

        public ObservableCollection<ContractPrice> ContractPriceList
        {
            get { return _ContractPriceList; }

            set
            {
                _ContractPriceList = value;
                OnPropertyChanged("ContractPriceList");

            }
        }
        public ContractPriceMaster CPMaster
        {
            get { return _CPMaster; }

            set
            {
                _CPMaster = value;
                OnPropertyChanged("CPMaster");

            }
        }
        public TMenuitem SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");

                // When an item is chosen, Mrp is its RATE_A, multiplied by
                // GlobalSetting.VatConRate when VAT is 1; a null item leaves Mrp at its previous
                // value.
                if (SelectedItem != null)
                {
                    if (SelectedItem.VAT == 1)
                    {
                        Mrp = SelectedItem.RATE_A * GlobalSetting.VatConRate;
                    }
                    else
                    {
                        Mrp = SelectedItem.RATE_A;
                    }
                }

                // NewRate is rebuilt from Mrp: Mrp 200 with DISCOUNT 10 gives 200 - 20 = 180, and
                // FLATRATEDISCOUNT 15 gives 185. The flat check runs last, so it wins if both are
                // non-zero; with both zero NewRate stays 0.
                NewRate = 0.00M;

                if (DISCOUNT != 0)
                {
                    NewRate = Mrp - ((Mrp * DISCOUNT) / 100);
                }

                if (FLATRATEDISCOUNT != 0)
                {
                    NewRate = Mrp - FLATRATEDISCOUNT;
                }
            }
        }

        public ContractPrice SelectedPricingItem
        {
            get { return _SelectedPricingItem; }

            set
            {
                
                    _SelectedPricingItem = value;
                    OnPropertyChanged("SelectedPricingItem");
                 
               
            }
        }

        public ObservableCollection<ContractPriceMaster> ContactPriceNameList
        {
            get
            {
                return _ContactPriceNameList;
            }

            set
            {
                _ContactPriceNameList = value;
                OnPropertyChanged("ContactPriceNameList");
            }
        }

        public string DISCOUNTMODE
        {
            get
            {
                return _DISCOUNTMODE;
            }

            set
            {
                _DISCOUNTMODE = value;
                OnPropertyChanged("DISCOUNTMODE");

                // FLAT and DISCOUNT exclude each other: choosing one enables its input and zeroes
                // the other amount. Any other value, null included, leaves the flags and amounts
                // as they were.
                if (DISCOUNTMODE == "FLAT")
                {
                    EnableFlatRateMode = true;
                    EnableDiscountMode = false;
                    // Zeroing DISCOUNT does not recompute NewRate, because that setter acts only
                    // on non-zero values; NewRate keeps the old figure until a flat amount is
                    // entered.
                    DISCOUNT = 0.00M;
                }

                if (DISCOUNTMODE == "DISCOUNT")
                {
                    EnableFlatRateMode = false;
                    EnableDiscountMode = true;
                    FLATRATEDISCOUNT = 0.00M;
                }
            }
        }

        public decimal DISCOUNT
        {
            get
            {
                return _DISCOUNT;
            }

            set
            {
                _DISCOUNT = value;
                OnPropertyChanged("DISCOUNT");

                // A zero discount leaves NewRate unchanged rather than resetting it to Mrp.
                if (DISCOUNT != 0)
                {
                    NewRate = Mrp - ((Mrp * DISCOUNT) / 100);
                }

            }
        }

        public decimal FLATRATEDISCOUNT
        {
            get
            {
                return _FLATRATEDISCOUNT;
            }

            set
            {
                _FLATRATEDISCOUNT = value;
                OnPropertyChanged("FLATRATEDISCOUNT");

                // Subtracts an absolute amount: Mrp 200 with 15 flat gives 185, and an amount
                // above Mrp gives a negative NewRate.
                if (FLATRATEDISCOUNT != 0)
                {
                    NewRate = Mrp - FLATRATEDISCOUNT;
                }
            }
        }

        public bool EnableFlatRateMode
        {
            get
            {
                return _EnableFlatRateMode;
            }

            set
            {
                _EnableFlatRateMode = value;
                OnPropertyChanged("EnableFlatRateMode");
            }
        }

        public bool EnableDiscountMode
        {
            get
            {
                return _EnableDiscountMode;
            }

            set
            {
                _EnableDiscountMode = value;
                OnPropertyChanged("EnableDiscountMode");
            }
        }

        /// <summary>
        /// Runs ExecuteLoadGridData, which pulls SelectedPricingItem back into the entry fields.
        /// </summary>
        public RelayCommand LoadGridData { get; set; }

        public decimal Mrp
        {
            get
            {
                return _Mrp;
            }

            set
            {
                _Mrp = value;
                OnPropertyChanged("Mrp");
            }
        }
        public decimal NewRate
        {
            get
            {
                return _NewRate;
            }

            set
            {
                _NewRate = value;
                OnPropertyChanged("NewRate");
            }
        }

        public ContractPriceMasterViewModel()
        {
            // The list is created before ExecuteUndo, so that code run afterwards finds a list to
            // read and clear.
            ContractPriceList = new ObservableCollection<ContractPrice>();
            ExecuteUndo(null);
            AddCommand = new RelayCommand(ExecuteAdd);
            LoadGridData = new RelayCommand(ExecuteLoadGridData);
        }

        private void GetContractPriceName()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Loads every header row into ContactPriceNameList; a database error is shown
                    // in a message box and the previous list stays.
                    ContactPriceNameList = new ObservableCollection<ContractPriceMaster>(con.Query<ContractPriceMaster>("SELECT CMID, PRICENAME, STARTDATE, ENDDATE FROM ContractPriceMaster"));
                    if (ContactPriceNameList == null && CPMaster == null)
                    {
                        MessageBox.Show("Couldn't Find Required Data");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void ExecuteLoad(object obj)
        {
            try
            {
                // Returns early when the header id is 0 (an unsaved header) or when the grid
                // already holds rows of this id, so that choosing the same header again does not
                // reload and drop rows edited in the grid.
                if ((CPMaster?.CMID == 0) || (ContractPriceList.FirstOrDefault()?.CMID == CPMaster.CMID))
                {
                    return;
                }


                // Dates come from the matching entry in ContactPriceNameList, so that list must
                // hold the chosen CMID.
                var result = ContactPriceNameList.FirstOrDefault(x => x.CMID == CPMaster.CMID);
                CPMaster.STARTDATE = result.STARTDATE;
                CPMaster.ENDDATE = result.ENDDATE;
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Only active rows are read, because ExecuteSave deactivates rows dropped from
                    // the grid instead of deleting them. The join adds each item's MENUCODE, and a
                    // non-empty result switches the buttons to Edit.
                    ContractPriceList = con.Query<ContractPrice>("select CP.*, MI.MENUCODE FROM ContractPrice CP JOIN MENUITEM MI ON CP.ITEMCODE = MI.MCODE WHERE CMID = @CMID AND CP.IsActive = 1", new { CMID = CPMaster.CMID }).ToObservableCollection();
                    if (ContractPriceList == null || ContractPriceList.Count == 0)
                    {
                        MessageBox.Show("Couldn't Find Required Data");
                        return;
                    }
                    else
                    {
                        SetAction(ButtonAction.Edit);
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ExecuteLoadGridData(object obj)
        {
            if (SelectedPricingItem == null)
            {
                return;
            }

            // Order matters: the item is set first so that Mrp is ready, then the mode, which
            // zeroes the other amount, then both amounts, so that the row's own values survive the
            // mode setter.
            SelectedItem = ProductList.FirstOrDefault(x => x.MCODE == SelectedPricingItem.ITEMCODE);

            DISCOUNTMODE = SelectedPricingItem.DISCOUNTTYPE;
            DISCOUNT = SelectedPricingItem.DISCOUNT;
            FLATRATEDISCOUNT = SelectedPricingItem.FLATRATEDISCOUNT;

            // The row leaves the grid while it is edited, so re-adding it through ExecuteAdd
            // passes the duplicate check; a stored row that is not re-added is deactivated by
            // ExecuteSave.
            ContractPriceList.Remove(ContractPriceList.First(x => x.ITEMCODE == SelectedPricingItem.ITEMCODE));
        }

        public override void NewMethod(object obj)
        {
            // Clears the form before the base class switches to New.
            UndoMethod(obj);
            base.NewMethod(obj);
        }

        public override bool UndoMethod(object obj)
        {
            // An empty item, not null, goes through the SelectedItem setter, which sets Mrp from
            // it.
            SelectedItem = new TMenuitem();
            ContractPriceList?.Clear();
            DISCOUNT = 0.00M;
            FLATRATEDISCOUNT = 0.00M;
            // The mode is cleared after the amounts, and null leaves both enable flags as they
            // were.
            DISCOUNTMODE = null;
            CPMaster = new ContractPriceMaster();
            // Both dates start at the server's date.
            CPMaster.STARTDATE = CPMaster.ENDDATE = ImsPosLibraryCore.Helper.GlobalClass.GetServerDate();
            NewRate = 0.00M;
            // Reloads the headers, so that one saved just before this reset appears in the list.
            GetContractPriceName();
            return base.UndoMethod(obj);
        }

        public void ExecuteAdd(object obj)
        {
            if (string.IsNullOrEmpty(CPMaster.PRICENAME))
            {
                MessageBox.Show("Price Name Shouldn't be Empty");
                return;
            }

            // At least one of the two amounts is required.
            if ((DISCOUNT == 0) && (FLATRATEDISCOUNT == 0))
            {
                MessageBox.Show("Discount % Or Flat Rate Discount Should be Provided ");
                return;
            }

            if (SelectedItem == null)
            {
                return;
            }

            // Each item appears at most once per list, keyed by MCODE and ITEMCODE.
            if (ContractPriceList.FirstOrDefault(x => x.ITEMCODE == SelectedItem.MCODE) != null)
            {
                MessageBox.Show("Item Already Exist Below");
                return;
            }

            // For a new header CMID is still 0 here; ExecuteSave fills in the real id before
            // writing.
            ContractPriceList.Add(new ContractPrice
            {
                MENUCODE = SelectedItem.MENUCODE,
                ITEMNAME = SelectedItem.DESCA,
                ITEMCODE = SelectedItem.MCODE,
                DISCOUNT = this.DISCOUNT,
                DISCOUNTTYPE = this.DISCOUNTMODE,
                FLATRATEDISCOUNT = FLATRATEDISCOUNT,
                ISACTIVE = 1,
                CMID = CPMaster.CMID,

            });
            // Clearing the selection keeps Mrp but resets NewRate, and DISCOUNTMODE stays, so the
            // next item uses the same mode.
            SelectedItem = null;
            DISCOUNT = 0.00M;
            FLATRATEDISCOUNT = 0.00M;
            NewRate = 0.00M;

            this.FocusedElement = 1;
        }

        protected override void ExecuteSave(object obj)
        {
            try
            {
                if (ContractPriceList == null && CPMaster == null)
                {
                    return;
                }

                using (var con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    if (_action == ButtonAction.New)
                    {
                        // A new header gets MAX(CMID) + 1 (1 when the table is empty), read before
                        // the transaction opens, and every row then takes this id.
                        var CMID = con.ExecuteScalar<int>("SELECT  CAST(ISNULL(MAX(CMID), 0) + 1 AS INT) FROM ContractPriceMaster");
                        CPMaster.CMID = int.Parse(CMID.ToString());

                        foreach (var data in ContractPriceList)
                        {
                            data.CMID = CPMaster.CMID;
                        }
                    }
                    // Header and rows are written in one transaction; an exception skips Commit,
                    // so the disposed transaction rolls both back.
                    using (SqlTransaction tran = con.BeginTransaction())
                    {

                        var json = JsonConvert.SerializeObject(CPMaster);

                        // MERGE on CMID: an existing header gets its name, dates and customer
                        // updated, while DISCOUNTTYPE and CONTRACTPRICETYPE are written only on
                        // insert.
                        string sql = @"
                                    MERGE CONTRACTPRICEMASTER AS PM
                                    USING (SELECT * FROM OPENJSON(@strJson) 
	                                WITH 
	                                (   
	                                    CMID int '$.CMID',
	                                    CUSTID varchar(25) '$.CUSTID',
	                                    CUSTNAME varchar(250) '$.CUSTNAME',
	                                    STARTDATE date '$.STARTDATE',
	                                    ENDDATE date  '$.ENDDATE',
	                                    DISCOUNTTYPE varchar(10) '$.DISCOUNTTYPE',
	                                    CONTRACTPRICETYPE varchar(20) '$.CONTRACTPRICETYPE',
                                        PRICENAME varchar(250)  '$.PRICENAME'
                                    )) AS CM 
                                    ON PM.CMID = CM.CMID
                                    WHEN MATCHED THEN 
                                        UPDATE SET PRICENAME = CM.PRICENAME, STARTDATE = CM.STARTDATE, ENDDATE = CM.ENDDATE,  CMID = CM.CMID,CUSTID =CM.CUSTID, CUSTNAME =CM.CUSTNAME
                                    WHEN NOT MATCHED BY TARGET THEN 
                                        INSERT (PRICENAME,STARTDATE,ENDDATE,DISCOUNTTYPE,CMID,CUSTID,CUSTNAME,CONTRACTPRICETYPE)
                                        VALUES (CM.PRICENAME,CM.STARTDATE,CM.ENDDATE,CM.DISCOUNTTYPE,CM.CMID,CM.CUSTID,CM.CUSTNAME,CM.CONTRACTPRICETYPE);";

                        con.Execute(sql, new { strJson = json }, tran);

                        json = JsonConvert.SerializeObject(ContractPriceList);

                        // OPENJSON over the array yields one element per row, and CROSS APPLY
                        // parses each element's fields. Rows match on CMID and CID; unmatched list
                        // rows are inserted, and stored rows of this CMID that are absent from the
                        // list get IsActive = 0 rather than being deleted.
                        sql = @"
                                    MERGE ContractPrice AS CP
                                    USING (SELECT * FROM OPENJSON(@strJson) A
	                                CROSS APPLY OPENJSON(VALUE) 
	                                WITH 
	                                (   
                                        CID INT '$.CID',
	                                    CMID int '$.CMID',
	                                    CUSTID varchar(25) '$.CUSTID',
	                                    ITEMCODE varchar(25)'$.ITEMCODE' ,
	                                    ITEMNAME varchar(150)  '$.ITEMNAME',
	                                    DISCOUNT numeric(10, 2) '$.DISCOUNT',
	                                    FLATRATEDISCOUNT numeric(18, 3) '$.FLATRATEDISCOUNT',
	                                    DISCOUNTTYPE varchar(10) '$.DISCOUNTTYPE'
	                                )) AS CM 
                                    ON CP.CMID = CM.CMID AND CP.CID = CM.CID
                                    WHEN MATCHED THEN 
                                        UPDATE SET ITEMNAME = CM.ITEMNAME, ITEMCODE =CM.ITEMCODE, DISCOUNT = CM.DISCOUNT, FLATRATEDISCOUNT =CM.FLATRATEDISCOUNT, DISCOUNTTYPE =CM.DISCOUNTTYPE, CMID =CM.CMID,CUSTID = CM.CUSTID
                                    WHEN NOT MATCHED BY TARGET THEN 
                                        INSERT (ITEMNAME,ITEMCODE,DISCOUNT,FLATRATEDISCOUNT,DISCOUNTTYPE,CMID,CUSTID)
                                        VALUES (CM.ITEMNAME,CM.ITEMCODE,CM.DISCOUNT,CM.FLATRATEDISCOUNT,CM.DISCOUNTTYPE,CM.CMID,CM.CUSTID)
                                    WHEN NOT MATCHED BY SOURCE AND CMID = @CMID THEN
	                                    UPDATE SET CP.IsActive = 0;";


                        con.Execute(sql, new { strJson = json, CMID = CPMaster.CMID }, tran);

                        tran.Commit();
                        MessageBox.Show("Saved Successfully");
                        // Resets the form, which also reloads the header list.
                        ExecuteUndo(obj);

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void ExecuteEdit(object obj)
        {
            // Edit only switches the buttons to Save; changes are written by ExecuteSave.
            SetAction(ButtonAction.Save);
        }

        protected override void ExecuteDelete(object obj)
        {
            if (ContractPriceList != null && CPMaster != null)
            {
                try
                {
                    using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        con.Open();
                        // Rows are deleted before the header inside one transaction, which is
                        // committed after the message.
                        SqlTransaction tran = con.BeginTransaction();
                        foreach (var data in ContractPriceList)
                        {
                            string SQL_C = "Delete from  ContractPrice where CMID = @CMID  ";
                            // Given a list as parameters, Dapper runs the statement once per
                            // element, binding each row's CMID.
                            con.Execute(SQL_C, ContractPriceList, tran);
                        }
                        string SQL = "Delete from  contractPriceMaster where CMID =@CMID  ";
                        // CPMaster supplies @CMID by its property name.
                        con.Execute(SQL, CPMaster, tran);
                        MessageBox.Show("Deleted Successfully");

                        tran.Commit();
                    }


                    ExecuteUndo(obj);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }


        }
        protected override void ExecuteImport(object obj)
        {
            // Import needs a new header, since ExecuteSave gives rows an id only in New mode.
            if (_action != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import... ", "ALERT");
                return;
            }
            if (string.IsNullOrEmpty(CPMaster.PRICENAME))
            {
                MessageBox.Show("Price Name Shouldn't be Empty");
                return;
            }

            _dataTable = new DataTable();
            _dataTable = CsvToDataTable.getExcelDataToDataTable();


            // A null table ends the import and keeps the current rows.
            if (_dataTable == null)
            {
                return;
            }

            convertDataTableToObsCollection();
        }

        private void convertDataTableToObsCollection()
        {
            // Columns are read by header name, with empty text or 0.00 for a missing value;
            // MENUCODE, CMID and ISACTIVE are not set on imported rows.
            ContractPriceList = new ObservableCollection<ContractPrice>((_dataTable.AsEnumerable().Select(i => new ContractPrice
            {
                ITEMCODE = Convert.ToString(CsvToDataTable.GetFieldValue(i, "ITEMMCODE", "")),
                ITEMNAME = Convert.ToString(CsvToDataTable.GetFieldValue(i, "ITEMNAME", "")),
                DISCOUNT = Convert.ToDecimal(CsvToDataTable.GetFieldValue(i, "DISCOUNT", 0.00)),
                FLATRATEDISCOUNT = Convert.ToDecimal(CsvToDataTable.GetFieldValue(i, "FLATRATEDISCOUNT", 0.00))

            })));

            foreach (var data in ContractPriceList)
            {
                // A single row with both amounts discards the whole import and leaves an empty
                // grid.
                if (data.DISCOUNT != 0.00M && data.FLATRATEDISCOUNT != 0.00M)
                {
                    MessageBox.Show("Item Code :" + data.ITEMCODE + " Shouldn't Contain Discount & Flat Rate Discount At Same Time");
                    ContractPriceList = new ObservableCollection<ContractPrice>(); 
                    return;
                }

             

                if (data.DISCOUNT != 0.00M)
                {
                    // Imported rows get the "DISCOUNT" and "FLAT" mode values the entry fields check.
                    data.DISCOUNTTYPE = "DISCOUNT";
                }

                // A row with both amounts zero gets no DISCOUNTTYPE.
                if (data.FLATRATEDISCOUNT != 0.00M)
                {
                    data.DISCOUNTTYPE = "FLAT";
                }
            }
        }


    }
}
