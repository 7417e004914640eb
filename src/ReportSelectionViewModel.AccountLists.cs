/*
 * Builds the pick lists that a report's parameter screen offers, loading only the lists named by
 * the entries in Parameters. GetAllList opens one connection and walks Parameters in order. A
 * switch on each upper-cased property name queries the database, or reuses in-memory data, and
 * assigns the result to a view-model property; it also wires the commands that some parameters
 * need. The MCODE and PATH lists load in the background on their own connections.
 * FilterAccountList derives PartyLedgerList, and for parties CustomerList, from an AccountList
 * that has already been loaded. GetPartylist and GetAccountlist each reload a single list on their
 * own.
 */
using NPOI.OpenXmlFormats.Dml.Diagram;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using ImsPosLibraryCore.Helper;

namespace POS
{
    public partial class ReportSelectionViewModel : ImsPosLibrary.Helpers.BaseViewModelWithTree
    {
        /// <summary>
        /// Several parameters write to the same property: AccountList, CustomerList, MenuList,
        /// MGroupList and ItemCatagoryList. The last matching entry in Parameters therefore decides
        /// the contents, and the same list can differ in ordering or filter depending on which
        /// parameter set it.
        /// </summary>
        private void GetAllList()
        {
            // This connection uses DataConnectionString. The background loads and the two
            // single-list helpers below use ConnectionDbInfo.ConnectionString instead.
            using (var con = new SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
            {
                con.Open();
                // Each parameter is handled on its own against the shared open connection. If a
                // parameter name appears twice, its query runs twice and the second result
                // replaces the first.
                foreach (var parm in Parameters)
                {
                    // Upper-casing the name makes matching case-insensitive, so every case label
                    // must be written in upper case to be reachable.
                    switch (parm.PROPNAME.ToUpper())
                    {
                        case "ACID":
                            // The Bank Statement report gets only accounts with MAPID 'B' and
                            // ISACTIVE 0. Every other report gets non-party ('PA'-prefixed ACIDs
                            // excluded) ledger accounts.
                            if (ReportName == "Bank Statement")
                                AccountList = new ObservableCollection<ImsPosLibraryCore.Models.Account>(con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID,ACNAME FROM RMD_ACLIST WHERE TYPE='A' AND MAPID ='B' and ISACTIVE=0 ORDER BY ACNAME"));
                            else
                                AccountList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                        (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID,ACNAME FROM RMD_ACLIST WHERE ACID NOT LIKE 'PA%' AND TYPE = 'A'  ORDER BY ACNAME"));
                            break;
                        case "ALL_ACID":
                            // PType is selected here because FilterAccountList tests it when
                            // building CustomerList. PartyLedgerList stays unset until the command
                            // runs with "PARTY", "LEDGER" or another value.
                            AccountList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                        (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID,ACNAME, PType FROM RMD_ACLIST WHERE TYPE = 'A' ORDER BY ACNAME"));
                            FilterAccountListCommand = new ImsPosLibrary.Helpers.RelayCommand(FilterAccountList);
                            break;
                        case "CUSTOMER_ACID":
                            // The first SELECT produces a synthetic 'All' row with ACID '%' and
                            // SERIAL 0. Real customer accounts are numbered from 1 by name. Both
                            // halves of the UNION ALL must keep the same column count and order,
                            // so adding a column means editing both.
                            CustomerList = new ObservableCollection<ImsPosLibraryCore.Models.TAcList>
                                        (con.Query<ImsPosLibraryCore.Models.TAcList>(@"SELECT 0 SERIAL,'%' ACID,'All' ACNAME,NULL PARENT,'A' TYPE,0 OPBAL,'' MAPID,0 IsBasicAc,'' ADDRESS,'' PHONE,'' FAX,'' EMAIL,'' VATNO,
                                    'C' PType,0 CRLIMIT,0 CRPERIOD,0 SALEREF,'' ACCODE,0 LEVELS,0 FLGNEW,1 COMMON
                                    UNION ALL
                                    SELECT ROW_NUMBER() OVER(ORDER BY ACNAME) SERIAL,ACID,ACNAME,PARENT,TYPE,OPBAL,MAPID,IsBasicAc,ADDRESS,PHONE,FAX,EMAIL,VATNO,PType,CRLIMIT,CRPERIOD,SALEREF,ACCODE,
                                    LEVELS,FLGNEW,COMMON FROM RMD_ACLIST
                                        WHERE TYPE='A' AND PTYPE = 'C' AND ACID LIKE 'PA%'"));
                            break;
                        case "CUSTOMER":
                            // Same as CUSTOMER_ACID, but the inner union also adds CustomerProfile
                            // rows that have no linked account, where CUSTACCOUNT is null or
                            // empty. These rows map by position: CUSTID to ACID, CUSTNAME to
                            // ACNAME, MOBILENO to PHONE and PANNO to VATNO. ROW_NUMBER then
                            // numbers accounts and profiles together in name order.
                            CustomerList = new ObservableCollection<ImsPosLibraryCore.Models.TAcList>
                                        (con.Query<ImsPosLibraryCore.Models.TAcList>(@"SELECT 0 SERIAL,'%' ACID,'All' ACNAME,NULL PARENT,'A' TYPE,0 OPBAL,'' MAPID,0 IsBasicAc,'' ADDRESS,'' PHONE,'' FAX,'' EMAIL,'' VATNO,
                                    'C' PType,0 CRLIMIT,0 CRPERIOD,0 SALEREF,'' ACCODE,0 LEVELS,0 FLGNEW,1 COMMON
                                    UNION ALL
                                    SELECT ROW_NUMBER() OVER(ORDER BY ACNAME) SERIAL, * FROM
									(
										SELECT ACID,ACNAME,PARENT,TYPE,OPBAL,MAPID,IsBasicAc,ADDRESS,PHONE,FAX,EMAIL,VATNO,PType,CRLIMIT,CRPERIOD,SALEREF,ACCODE,
											LEVELS,FLGNEW,COMMON FROM RMD_ACLIST
											WHERE TYPE='A' AND PTYPE = 'C' AND ACID LIKE 'PA%'
										UNION ALL
										SELECT CUSTID, CUSTNAME, 'PA', 'A', 0, NULL, 0, ADDRESS, MOBILENO, NULL, EMAIL, PANNO, 'C', 0,0,0,NULL,1,0,0 FROM CustomerProfile WHERE ISNULL(CUSTACCOUNT,'') =''
									) A"));
                            break;
                        case "SUPPLIER_ACID":
                            // Suppliers are picked by PTYPE 'V' alone. Unlike the customer
                            // queries, there is no 'PA%' ACID filter. The synthetic 'All' row
                            // carries PType 'V' to match.
                            SuppilerList = new ObservableCollection<ImsPosLibraryCore.Models.TAcList>
                                        (con.Query<ImsPosLibraryCore.Models.TAcList>(@"SELECT 0 SERIAL,'%' ACID,'All' ACNAME,NULL PARENT,'A' TYPE,0 OPBAL,'' MAPID,0 IsBasicAc,'' ADDRESS,'' PHONE,'' FAX,'' EMAIL,'' VATNO,
                                'V' PType,0 CRLIMIT,0 CRPERIOD,0 SALEREF,'' ACCODE,0 LEVELS,0 FLGNEW,1 COMMON
                                UNION ALL
                                SELECT ROW_NUMBER() OVER(ORDER BY ACNAME) SERIAL,ACID,ACNAME,PARENT,TYPE,OPBAL,MAPID,IsBasicAc,ADDRESS,PHONE,FAX,EMAIL,VATNO,PType,CRLIMIT,CRPERIOD,SALEREF,ACCODE,
                                LEVELS,FLGNEW,COMMON FROM RMD_ACLIST
                                 WHERE TYPE='A' AND PTYPE = 'V'"));
                            break;
                        case "CASH_ACID":
                            // ISNULL turns a null MAPID into an empty string, so accounts without
                            // a MAPID fail the 'C' test and are left out.
                            CashAccountList = new ObservableCollection<ImsPosLibraryCore.Models.TAcList>
                                        (con.Query<ImsPosLibraryCore.Models.TAcList>("SELECT ACID, ACNAME FROM RMD_ACLIST WHERE ACID NOT LIKE 'PA%' AND TYPE = 'A' AND ISNULL(MAPID,'')='C' ORDER BY ACNAME"));
                            break;
                        case "PLEDGER_ACID":
                            AccountList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                        (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID, ACNAME, PType FROM RMD_ACLIST WHERE TYPE = 'A' ORDER BY ACNAME"));
                            // The four named reports match regardless of case and get party
                            // accounts ("PARTY"), which also replaces CustomerList. Any other
                            // report gets non-party ledgers ("LEDGER"). For example, ReportName
                            // "party ledger" selects "PARTY".
                            FilterAccountList(new string[] { "Party Ledger", "Party Statement", "Due Voucher Report", "Pending Delivery Report"}.Any(x => x.Equals(ReportName, StringComparison.CurrentCultureIgnoreCase)) ? "PARTY" : "LEDGER");
                            break;
                        case "PGROUP_ACID":
                            // Party groups are TYPE 'G' rows under the 'PA' prefix, and rows with
                            // a null PATH are excluded.
                            PartyGroupList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                        (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACID, ACNAME, ACCODE FROM RMD_ACLIST WHERE ACID LIKE 'PA%' AND TYPE = 'G' AND PATH IS NOT NULL"));
                            break;
                        case "MGROUP":
                            // Item groups are MENUITEM rows of TYPE 'G' whose parent is one of the
                            // two listed codes, sorted by description. PRODUCT reloads this list
                            // sorted by MENUCODE instead.
                            MGroupList = new ObservableCollection<ImsPosLibraryCore.Models.TMenuitem>
                                        (con.Query<ImsPosLibraryCore.Models.TMenuitem>
                                        ("SELECT MCODE,MENUCODE,DESCA,PARENT FROM MENUITEM WHERE TYPE='G' AND PARENT IN ('MI', 'PRG99999999')  ORDER BY DESCA")
                            );
                            break;
                        case "DIVISION":
                            // The ORDER BY applies to the whole union, so the 'All' row is sorted
                            // by NAME among the division names rather than placed first. This is a
                            // List, not an ObservableCollection.
                            DivisionList = new List<ImsPosLibraryCore.Models.TDivision>(con.Query<ImsPosLibraryCore.Models.TDivision>("select 'All' INITIAL,'All' NAME union all SELECT  INITIAL, NAME FROM DIVISION ORDER BY NAME"));
                            break;
                        case "CAT":
                        case "MENUCAT":
                            // CAT and MENUCAT share one list. PRODUCT reloads the same list
                            // without sorting.
                            ItemCatagoryList = new ObservableCollection<Models.ItemCategory>(con.Query<Models.ItemCategory>("SELECT MENUCAT FROM MCAT ORDER BY MENUCAT"));
                            break;
                        case "WAREHOUSEFROM":
                        case "WAREHOUSETO":
                        case "WAREHOUSE":
                            // No query is run here. The three warehouse parameters all reuse the
                            // base class's AllWarehouseList, sorted by NAME.
                            WareHouseList = base.AllWarehouseList.OrderBy(x => x.NAME).ToObservableCollection();
                            break;
                        case "SALESTERMINAL":
                            SalesTerminalList = new ObservableCollection<ImsPosLibraryCore.Models.TSalesTerminal>
                                    (con.Query<ImsPosLibraryCore.Models.TSalesTerminal>("SELECT '%' INITIAL,'All' NAME UNION ALL SELECT INITIAL,NAME From SALESTERMINAL ORDER BY NAME"));
                            break;
                        case "MEMID":
                            MemberCollectonList = new ObservableCollection<Models.Member>
                                        (con.Query<Models.Member>("SELECT MEMID, FNAME FROM MEMBERSHIP"));
                            break;
                        case "SHIFTNAME":
                            ShiftInfoList = new ObservableCollection<Models.ShiftInfo>
                                        (con.Query<Models.ShiftInfo>("SELECT SHIFTID,SHIFTNAME FROM SHIFTINFO"));
                            break;
                        case "SLACID":
                            SubLedgerList = new ObservableCollection<ImsPosLibraryCore.Models.TSubLedger>
                                        (con.Query<ImsPosLibraryCore.Models.TSubLedger>("SELECT SERIAL,ACID,ACNAME FROM RMD_SUBLEDGER ORDER BY ACNAME "));
                            break;
                        case "MLACID":
                            MainLedgerList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                        (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACID,ACNAME FROM RMD_ACLIST WHERE TYPE='A' AND ACID NOT LIKE 'PA%' AND HASSUBLEDGER = 1 ORDER BY ACNAME"));
                            break;
                        case "COSTCENTER":
                            CostCenterList = new ObservableCollection<ImsPosLibraryCore.Models.CostCenterCheck>
                                        (con.Query<ImsPosLibraryCore.Models.CostCenterCheck>("SELECT CostCenterName FROM CostCenter ORDER BY CostCenterName"));
                            break;

                        case "ITEMTYPE":
                            // A fixed set of three item types is built in memory, with no database
                            // access.
                            ItemTypeList = new ObservableCollection<string>();
                            ItemTypeList.Add("Inventory Item");
                            ItemTypeList.Add("Non Inventory Item");
                            ItemTypeList.Add("Prepaid Item");
                            break;
                        case "ADJUSTMENTBATCH":
                            AdjustmentBatchList = new ObservableCollection<string>
                                        (con.Query<string>("select BATCHNAME from ADJUSTMENTBATCH  where PhiscalID=@PhiscalID order by BATCHNAME", new { PhiscalID = ImsPosLibraryCore.Helper.GlobalClass.CurFiscalYear.PhiscalID }));
                            break;
                        case "MCODE":
                            // The task is not awaited, so GetAllList returns, and con is disposed,
                            // before MenuList is assigned. The query runs on a second connection,
                            // and MenuList is assigned from a thread-pool thread.
                            Task.Run(async () =>
                            {
                                using (var con2 = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
                                {
                                    var result = await con2.QueryAsync<ImsPosLibraryCore.Models.TMenuitem>
                                    ("SELECT MENUCODE, MCODE, DESCA, DESCB, BARCODE, BASEUNIT UNIT, PRATE_A, RATE_A RATE FROM MENUITEM WHERE  TYPE='A' ORDER BY DESCA");
                                    MenuList = new ObservableCollection<ImsPosLibraryCore.Models.TMenuitem>(result);
                                }
                            });
                            // The barcode command is created at once, even though the background
                            // load may not have filled MenuList yet.
                            GetItemFromBarcodeCommand = new ImsPosLibrary.Helpers.RelayCommand(GetItemFromBarcode);
                            break;
                        case "JVSERIES":
                            JVSeriesList = new ObservableCollection<ImsPosLibraryCore.Models.VoucherSeries>
                                (con.Query<ImsPosLibraryCore.Models.VoucherSeries>("SELECT VNAME as Prefix,VOUCHERTYPE AS VoucherMainPrefix,VOUCHERNAME,PHISCALID FROM RMD_SEQUENCES  WHERE LEN(VNAME) =2 AND VOUCHERTYPE <> VNAME AND VOUCHERTYPE='JV'"));
                            break;
                        case "PRODUCT":
                            // PRODUCT loads items, categories and groups together on the main
                            // connection, replacing any lists set by the MCODE, CAT/MENUCAT or
                            // MGROUP parameters.
                            MenuList = new ObservableCollection<ImsPosLibraryCore.Models.TMenuitem>
                                (con.Query<ImsPosLibraryCore.Models.TMenuitem>("SELECT MENUCODE, MCODE, DESCA, DESCB, BARCODE, BASEUNIT UNIT, PRATE_A, RATE_A RATE FROM MENUITEM WHERE  TYPE='A' ORDER BY DESCA"));
                            ItemCatagoryList = new ObservableCollection<Models.ItemCategory>(con.Query<Models.ItemCategory>("SELECT MENUCAT FROM MCAT"));
                            MGroupList = new ObservableCollection<ImsPosLibraryCore.Models.TMenuitem>
                                        (con.Query<ImsPosLibraryCore.Models.TMenuitem>
                                        ("SELECT MCODE,MENUCODE,DESCA,PARENT FROM MENUITEM WHERE TYPE='G' AND PARENT IN ('MI', 'PRG99999999')  ORDER BY MENUCODE")
                                        );
                            break;
                        case "SETTLEMENTMODE":
                            SettlementModeList = new ObservableCollection<ImsPosLibraryCore.Models.TSettlementMode>
                                (con.Query<ImsPosLibraryCore.Models.TSettlementMode>("select * from settlementmode"));
                            break;
                        case "SELECTEDFORM":
                            // The three working-log lists take Dapper's result as it is. It is not
                            // wrapped in an ObservableCollection, and each holds the distinct
                            // values of one log column.
                            TransactionFormList = con.Query<string>("SELECT DISTINCT FormName FROM tblUserWorkingLog");
                            break;
                        case "SELECTEDACTION":
                            TransactionActionList = con.Query<string>("SELECT DISTINCT TrnMode FROM tblUserWorkingLog");
                            break;
                        case "SELECTEDHOST":
                            TransactionHostList = con.Query<string>("SELECT DISTINCT HostName FROM tblUserWorkingLog");
                            break;
                        case "SALESMODE":
                            SalesModeList = new ObservableCollection<string>
                                    (con.Query<string>("SELECT 'All' PAYMENTMODENAME UNION ALL SELECT PAYMENTMODENAME  FROM PaymentModes"));
                            break;
                        case "USER":
                            UserList = new ObservableCollection<string>
                                    (con.Query<string>("SELECT 'All' UNAME union all  SELECT UNAME FROM USERPROFILES "));
                            break;
                        case "SELECTEDITEMLIST":
                            // The selected item list needs no query. Only its add, remove and
                            // remove-all commands are created here.
                            AddItemToListCommand = new ImsPosLibrary.Helpers.RelayCommand(AddItemToList);
                            RemoveItemFromListCommand = new ImsPosLibrary.Helpers.RelayCommand(RemoveItemFromList);
                            RemoveAllItemFromListCommand = new ImsPosLibrary.Helpers.RelayCommand(RemoveAllItemFromList);
                            break;
                        case "SELECTEDACIDLIST":
                            // The selected account list needs no query either. This case only
                            // creates the matching add, remove and remove-all commands.
                            AddAcidToListCommand = new ImsPosLibrary.Helpers.RelayCommand(AddAcidToList);
                            RemoveAcidFromListCommand = new ImsPosLibrary.Helpers.RelayCommand(RemoveAcidFromList);
                            RemoveAllAcidFromListCommand = new ImsPosLibrary.Helpers.RelayCommand(RemoveAllAcidFromList);
                            break;
                        case "VTYPE":
                            // Rows come back as dynamic objects carrying VoucherType and
                            // VoucherName, and rows with an empty VoucherType are excluded.
                            AllVTypeList = new ObservableCollection<dynamic>
                                    (con.Query<dynamic>("select distinct VoucherType, VoucherName from RMD_SEQUENCES WHERE VoucherType != ''"));
                            break;
                        case "SALESMAN":
                            SalesManList = new ObservableCollection<ImsPosLibraryCore.Models.SalesMan>
                                    (con.Query<ImsPosLibraryCore.Models.SalesMan>("SELECT SALESMANID, NAME FROM SALESMAN"));
                            break;
                        case "FROM_BRANCH":
                            BranchList = new ObservableCollection<ImsPosLibraryCore.Models.TDivision>
                                    (con.Query<ImsPosLibraryCore.Models.TDivision>("SELECT INITIAL,NAME,1 AS ID,0 ISDEFAULT FROM DIVISION UNION ALL SELECT '%' ID,'ALL' NAME, 0 ID,0 ISDEFAULT ORDER BY ID, NAME"));
                            break;

                        case "PATH":
                            // Like MCODE, this load runs unawaited on its own connection, and
                            // GroupPathList is assigned later from a background thread.
                            // DESCRIPTION is aliased to Desca for the ProductTree mapping.
                            Task.Run(async () =>
                            {
                                using (var con2 = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
                                {
                                    var result = await con2.QueryAsync<ImsPosLibraryCore.Models.ProductTree>
                                    ("select Mcode,Code,DESCRIPTION Desca,Level,Type,Path,Parent from dbo.TreeExpand_function('MI','All',1)");
                                    GroupPathList = new ObservableCollection<ImsPosLibraryCore.Models.ProductTree>(result);
                                }
                            });
                            break;

                        case "WAITER":
                            // Waiter and table numbers are the distinct values recorded in the KOT
                            // tables. Table groups are read from TABLELAYOUT.
                            WaiterList = new List<string>(con.Query<string>("SELECT DISTINCT WAITERNAME FROM RMD_KOTPROD"));
                            break;
                        case "TBLGROUP":
                            TableGroupList = new List<string>(con.Query<string>("SELECT LAYOUTNAME FROM TABLELAYOUT"));
                            break;
                        case "TBLNAME":
                            TableList = new List<string>(con.Query<string>("SELECT DISTINCT TABLENO FROM RMD_KOTMAIN"));
                            break;

                        case "AREA_ID":
                            PartyAreaList = new ObservableCollection<ImsPosLibraryCore.Models.Area>(con.Query<ImsPosLibraryCore.Models.Area>("Select AREA_ID,AREA_NAME from tblArea"));
                            // The ALL entry with id 0 is inserted in memory at index 0, so it
                            // comes first no matter what order the query returns.
                            PartyAreaList.Insert(0, new ImsPosLibraryCore.Models.Area() { AREA_ID = 0, AREA_NAME = "ALL" });
                            break;
                        case "CATEGORY_ID":
                            PartyCategoryList = new ObservableCollection<ImsPosLibraryCore.Models.PartyCategory>(con.Query<ImsPosLibraryCore.Models.PartyCategory>("Select CATEGORY_ID,CATEGORY_NAME from tblPartyCategory"));
                            // Same pattern as AREA_ID: an in-memory ALL row with CATEGORY_ID 0 is
                            // placed first.
                            PartyCategoryList.Insert(0, new ImsPosLibraryCore.Models.PartyCategory() { CATEGORY_ID = 0, CATEGORY_NAME = "ALL" });
                            break;

                        // Property names that match no case are ignored, leaving their lists
                        // unchanged.
                        default: break;

                    }
                }
            }
        }


        /// <summary>
        /// This method is the body of FilterAccountListCommand and is also called directly for
        /// PLEDGER_ACID. It reads AccountList, so that list must be loaded before this runs.
        /// </summary>
        private void FilterAccountList(object obj)
        {
            // A null argument leaves PartyLedgerList and CustomerList as they were.
            if (obj == null)
                return;
            string words = obj.ToString();
            // The argument is compared upper-cased, so "party" and "Party" both take this branch.
            if (words.ToUpper() == "PARTY")
            {
                // The length check keeps Substring(0, 2) from throwing on one-character ACIDs. As
                // a result, an ACID such as "A" appears under neither PARTY nor LEDGER.
                PartyLedgerList = new ObservableCollection<ImsPosLibraryCore.Models.Account>(AccountList.Where(x => x.ACID.Length > 1 && x.ACID.Substring(0, 2) == "PA"));
                // Party accounts with PType "C", in any case, are copied into new TAcList objects
                // carrying only ACID, ACCODE and ACNAME. A null PType counts as not matching. For
                // example, ACID "PA12" with PType "c" ends up in both lists.
                CustomerList = PartyLedgerList.Where(x => x.PType?.Equals("C", StringComparison.CurrentCultureIgnoreCase) ?? false)
                    .Select(x => new ImsPosLibraryCore.Models.TAcList { ACID = x.ACID, ACCODE = x.ACCODE, ACNAME = x.ACNAME }).ToObservableCollection();
            }
            else if (words.ToUpper() == "LEDGER")
            {
                // The LEDGER branch changes only PartyLedgerList and leaves CustomerList as it
                // was.
                PartyLedgerList = new ObservableCollection<ImsPosLibraryCore.Models.Account>(AccountList.Where(x => x.ACID.Length > 1 && x.ACID.Substring(0, 2) != "PA"));
            }
            else
                PartyLedgerList = AccountList;
        }

        /// <summary>
        /// The connection is not opened explicitly, so Dapper opens it for the query and closes it
        /// afterwards. Party accounts are sorted by ACCODE, not by name.
        /// </summary>
        private void GetPartylist()
        {
            using (var con = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
            {
                PartyLedgerList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                          (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID,ACNAME FROM RMD_ACLIST WHERE ACID  LIKE 'PA%' AND TYPE = 'A'  ORDER BY ACCODE"));
            }
        }

        /// <summary>
        /// This query matches the non-Bank Statement branch of the ACID case, but runs on
        /// ConnectionDbInfo.ConnectionString, and Dapper opens and closes the connection itself.
        /// </summary>
        private void GetAccountlist()
        {
            using (var con = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
            {
                AccountList = new ObservableCollection<ImsPosLibraryCore.Models.Account>
                                          (con.Query<ImsPosLibraryCore.Models.Account>("SELECT ACCODE, ACID,ACNAME FROM RMD_ACLIST WHERE ACID NOT LIKE 'PA%' AND TYPE = 'A'  ORDER BY ACNAME"));
            }
        }
    }
}
