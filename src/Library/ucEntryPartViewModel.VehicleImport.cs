/*
 * Imports vehicle rows from a DataTable into the entry view model's product list, one unit per
 * vehicle. VehicleImportLoad first checks the columns and stops if the sheet repeats an engine,
 * chassis or registration number. It then checks each row's warehouse against WarehouseList, and
 * its item code, item type and vehicle identifiers against the database. Problems are gathered in
 * newline-separated strings that drive both skipping and the closing message boxes. The built
 * TrnProd entries reach TrnMainBaseModelObj.ProdList only at the end.
 */
namespace POS.Library
{
    using Dapper;
    using ImsPosLibrary.Helpers;
    using ImsPosLibraryCore.Helper;
    using ImsPosLibraryCore.Models;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows;

    public partial class ucEntryPartViewModel : BaseViewModel
    {
        /// <summary>
        /// StockOut decides whether each unit is booked as an outgoing or an incoming quantity.
        /// SalesRate picks the item's sales rate over its cost rate when the sheet gives no RATE.
        /// Nothing is returned; results show up in ProdList or as message boxes.
        /// </summary>
        internal void VehicleImportLoad(DataTable _dataTable, bool StockOut = false, bool SalesRate = false)
        {
            #region Null Check
            // A null table is ignored without any message.
            if (_dataTable == null) return;
            #endregion

            #region Variable
            var Cols = _dataTable.Columns;
            #endregion

            #region Validate Columns
            // The format message appears only when all four key columns are absent. A table
            // lacking just some of them gets past here, and the first lookup of a missing column
            // in the projection below throws, which the catch reports.
            if (!Cols.Contains("ITEMCODE") && !Cols.Contains("ENGINE_NUMBER") && !Cols.Contains("CHASIS_NUMBER") && !Cols.Contains("REG_NUMBER"))
            {
                MessageBox.Show("Invalid Import Format", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            #endregion

            // xItems below is a deferred query, so it is re-run over the table by each duplicate
            // check and by the loop. Any error it throws, such as a missing column, surfaces
            // inside this try.
            try
            {

                //Load Excel Pertinent Data
                var xItems = _dataTable.AsEnumerable().Select(i => new
                {
                    ITEMCODE = i["ITEMCODE"].ToString(),
                    ENGINE_NUMBER = Convert.ToString(i["ENGINE_NUMBER"]),
                    CHASIS_NUMBER = Convert.ToString(i["CHASIS_NUMBER"]),
                    REG_NUMBER = Convert.ToString(i["REG_NUMBER"]),
                    MODEL = Cols.Contains("MODEL") ? i["MODEL"].ToString() : string.Empty,
                    COLOR = Cols.Contains("COLOR") ? Convert.ToString(i["COLOR"]) : string.Empty,
                    UNIT = 1,
                    RATE = Cols.Contains("RATE") ? i["RATE"] : null,
                    WAREHOUSE = Cols.Contains("WAREHOUSE") ? i["WAREHOUSE"].ToString() : null
                });

                //Variable
                var mVehicle_List = new System.Collections.Generic.List<TrnProd>();
                // Each of these strings holds one reported value per line and serves both as
                // message text and as the lookup list used to skip later rows.
                var NotExistsData = string.Empty;
                var NotVehicle = string.Empty;
                var DuplicateData = string.Empty;
                var NoExistWarehouse = string.Empty;

                //Duplicate Engine Number
                var Duplicate = xItems.GroupBy(x => x.ENGINE_NUMBER).Where(g => g.Count() > 1).Select(y => y.Key).ToList();
                // Example: engine numbers E1, E2, E1 give Duplicate = [E1], so the message lists
                // E1 and the import stops before any database access.
                Duplicate.ForEach(x => DuplicateData += x + System.Environment.NewLine);
                if (Duplicate.Count > 0)
                {
                    MessageBox.Show($"Following Engine Number occurs more than once in the Sheet. {System.Environment.NewLine}{DuplicateData}");
                    return;
                }

                //Duplicate Chasis Number
                Duplicate = xItems.GroupBy(x => x.CHASIS_NUMBER).Where(g => g.Count() > 1).Select(y => y.Key).ToList();
                // DuplicateData is still empty here, because a non-empty engine list would have
                // returned above.
                Duplicate.ForEach(x => DuplicateData += x + System.Environment.NewLine);
                if (Duplicate.Count > 0)
                {
                    MessageBox.Show($"Following Chasis Number occurs more than once in the Sheet. {System.Environment.NewLine}{DuplicateData}");
                    return;
                }

                //Duplicate Reg Number
                Duplicate = xItems.GroupBy(x => x.REG_NUMBER).Where(g => g.Count() > 1).Select(y => y.Key).ToList();
                Duplicate.ForEach(x => DuplicateData += x + System.Environment.NewLine);
                if (Duplicate.Count > 0)
                {
                    MessageBox.Show($"Following Registration Number occurs more than once in the Sheet. {System.Environment.NewLine}{DuplicateData}");
                    return;
                }

                // Rows are checked against the accumulated strings with Contains, which is a
                // substring test, so a value found inside an earlier reported value is skipped as
                // well.
                foreach (var xItem in xItems)
                {
                    //Skip Data Already Reported
                    if ((xItem.WAREHOUSE != null && NoExistWarehouse.Contains(xItem.WAREHOUSE)) || NotExistsData.Contains(xItem.ITEMCODE) || NotVehicle.Contains(xItem.ITEMCODE) || DuplicateData.Contains(xItem.ENGINE_NUMBER))
                        continue;

                    //Warehouse Settings
                    if (xItem.WAREHOUSE != null)
                    {
                        // A named warehouse must match the NAME of an entry in WarehouseList; rows
                        // from a sheet with no WAREHOUSE column fall back to the current warehouse
                        // when the entry is built.
                        if (!base.WarehouseList.Any(x => x.NAME == xItem.WAREHOUSE))
                        {
                            NoExistWarehouse += xItem.WAREHOUSE + Environment.NewLine;
                            continue;
                        }
                    }

                    //Process Each Data From Excel
                    using (SqlConnection xSqlConnection = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        //check Item Exists in PctMenu
                        var R = xSqlConnection.Query<TMenuitem>("SELECT TOP 1 MI.MCODE, MI.MENUCODE, PTYPE, MI.DESCA, MI.VAT, MI.BASEUNIT, MI.RATE_A, MI.PRATE_A, CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN PRATE_A ELSE CRATE END CRATE FROM MENUITEM MI WHERE MI.MENUCODE = @MENUCODE", new { MENUCODE = xItem.ITEMCODE }).SingleOrDefault();

                        // The query uses TOP 1, so SingleOrDefault yields the first match or null;
                        // CRATE falls back to PRATE_A when it is null or zero. Dapper opens the
                        // closed connection for each query itself.
                        if (R == null)
                        {
                            NotExistsData += xItem.ITEMCODE + Environment.NewLine;
                        }
                        else
                            //Check Type
                            if (R.PTYPE != 4)
                        {
                            // Only items with PTYPE 4 are accepted; any other item is listed with
                            // its code and description.
                            NotVehicle += R.MENUCODE + " | " + R.DESCA + Environment.NewLine;
                        }
                        else
                            //Check Duplicate
                            if (xSqlConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM BARCODE_DETAIL WHERE VEHICLEENGINENO = @ENGINE_NUMBER OR VEHICLECHASISNO = @CHASIS_NUMBER OR VEHICLEREGISTRATIONNO = @REG_NUMBER", new { ENGINE_NUMBER = xItem.ENGINE_NUMBER, CHASIS_NUMBER = xItem.CHASIS_NUMBER, REG_NUMBER = xItem.REG_NUMBER }) > 0)
                        {
                            // A row counts as a duplicate when any one of its three identifiers
                            // already exists in BARCODE_DETAIL.
                            DuplicateData += string.Format("{0} | {1} | {2}", xItem.ENGINE_NUMBER, xItem.CHASIS_NUMBER, xItem.REG_NUMBER) + Environment.NewLine;
                        }
                        else
                            if (string.IsNullOrEmpty(NotExistsData) && string.IsNullOrEmpty(DuplicateData) && string.IsNullOrEmpty(NotVehicle))
                            {
                                // Entries are built only while no item, type or duplicate problem
                                // has been recorded, but the loop keeps running to collect every
                                // problem; warehouse misses do not stop building. The rate is the
                                // sheet's RATE when present, otherwise RATE_A for sales or CRATE:
                                // with no RATE column, SalesRate false, CRATE 0 and PRATE_A 900, V
                                // is 900.
                                var V = Convert.ToDecimal(xItem.RATE ?? (SalesRate ? R.RATE_A : R.CRATE));

                                // ISVAT takes the item's VAT flag only when EnableNonTaxableSales
                                // is 1, and 1 otherwise. Each vehicle is one PC unit, held in
                                // RealQty and AltQty for StockOut and in the _IN quantities
                                // otherwise. GENERIC is the line amount, so 1 × 900 gives
                                // "900.00", and the engine number doubles as the barcode.
                                var ProductEntry = new TrnProd()
                                {
                                    ISVAT = (byte)(GlobalSetting.EnableNonTaxableSales == 1 ? R.VAT : 1),
                                    BC = xItem.ENGINE_NUMBER,

                                    MENUCODE = R.MENUCODE,
                                    MCODE = R.MCODE,
                                    ITEMDESC = R.DESCA,
                                    RATE = V,
                                    REALRATE = V,
                                    ALTRATE = V,

                                    Quantity = xItem.UNIT,
                                    REALQTY_IN = StockOut ? 0 : xItem.UNIT,
                                    ALTQTY_IN = StockOut ? 0 : xItem.UNIT,
                                    RealQty = StockOut ? xItem.UNIT : 0,
                                    AltQty = StockOut ? xItem.UNIT : 0,

                                    WAREHOUSE = xItem.WAREHOUSE ?? GlobalClass.CurWarehouse,
                                    GENERIC = (xItem.UNIT * V).ToString("#0.00"),
                                    ALTUNIT = "PC",
                                    UNIT = "PC",
                                    VehicleDetails = new Vehicle()
                                    {
                                        Barcode = xItem.ENGINE_NUMBER,
                                        EngineNumber = xItem.ENGINE_NUMBER,
                                        ChasisNumber = xItem.CHASIS_NUMBER,
                                        RegistrationNumber = xItem.REG_NUMBER,
                                        Model = xItem.MODEL,
                                        Color = (string)xItem.COLOR
                                    }
                                };
                                mVehicle_List.Add(ProductEntry);
                            }
                    }
                }
                if (!string.IsNullOrEmpty(NotExistsData))
                {
                    System.Windows.MessageBox.Show("Following Item Code does not exists" + System.Environment.NewLine + NotExistsData, "Vehicle List Import", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                if (!string.IsNullOrEmpty(NoExistWarehouse))
                {
                    System.Windows.MessageBox.Show("Following Warehouse does not exists" + Environment.NewLine + NoExistWarehouse, "Vehicle List Import", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                if (!string.IsNullOrEmpty(NotVehicle))
                {
                    System.Windows.MessageBox.Show("Following Items are not does not Vehicles" + System.Environment.NewLine + NotVehicle, "Vehicle List Import", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Only DuplicateData decides whether the built entries are transferred; the other
                // lists above raise messages but do not block the transfer.
                if (!string.IsNullOrEmpty(DuplicateData))
                {
                    System.Windows.MessageBox.Show("Following Vehicle attributes already exists" + System.Environment.NewLine + DuplicateData, "Vehicle List Import", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // Entries are added only after every row has been checked, so ProdList is
                    // untouched whenever a duplicate was found.
                    mVehicle_List.ForEach(x => TrnMainBaseModelObj.ProdList.Add(x));
                }
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost error, such as a SQL or cast failure; after
                // a throw no entries are added.
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
    }
}
