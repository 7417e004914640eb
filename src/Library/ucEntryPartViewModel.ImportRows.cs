/*
 * Converts an imported table of item rows into product lines for the current voucher. Each row is
 * matched against MENUITEM and BARCODE by item code, barcode or both. It is then resolved to a
 * unit, given a rate and, when batch tracking applies, given batch details. The built list
 * replaces TrnMainBaseModelObj.ProdList only after every row passes. A validation failure shows a
 * message and returns, leaving the previous list as it was, while an exception shows its message
 * and opens a preview of the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CoreLib = ImsPosLibraryCore;
using MOD = ImsPosLibraryCore.Models;
using GC = ImsPosLibraryCore.Helper.GlobalClass;
using GS = ImsPosLibraryCore.Helper.GlobalSetting;
using Helper = ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Helper;
using Dapper;
using System.Windows;
namespace POS.Library
{
    public partial class ucEntryPartViewModel : ImsPosLibrary.Helpers.BaseViewModel
    {
        /// <summary>
        /// StockOut chooses which quantity fields are filled: the inward pair REALQTY_IN and
        /// ALTQTY_IN, or the outward pair RealQty and AltQty; the pair not chosen is set to 0.
        /// </summary>
        internal void convertDataTableToObsCollection(DataTable _dataTable, bool StockOut = false)
        {
            if (_dataTable == null)
                return;
            var dcc = _dataTable.Columns;
            // At least one of ITEMCODE or BARCODE must exist as a column. Quantity is read without
            // a check, so a table lacking it throws inside the try and ends in the catch below.
            if (!(dcc.Contains("ITEMCODE") || dcc.Contains("BARCODE")))
            {
                System.Windows.MessageBox.Show("Invalid Import Format", GC.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            // Rows collect here and reach ProdList only at the end of the loop, so an early return
            // part way through leaves nothing half-imported.
            var _productsObjList = new List<CoreLib.Models.TrnProd>();
            try
            {
                // Optional columns yield null, or an empty string for the two code columns, when
                // absent. Rate, ExpDate, MfgDate, MRP and WRate keep the raw cell object, so they
                // may hold DBNull.
                foreach (var lr in (from i in _dataTable.AsEnumerable()
                                    select new
                                    {
                                        ITEMCODE = dcc.Contains("ITEMCODE") ? i["ITEMCODE"].ToString() : string.Empty,
                                        BARCODE = dcc.Contains("BARCODE") ? i["BARCODE"].ToString() : string.Empty,
                                        Quantity = Convert.ToDecimal(i["Quantity"]),
                                        Rate = dcc.Contains("RATE") ? i["RATE"] : null,
                                        Warehouse = dcc.Contains("WAREHOUSE") ? i["WAREHOUSE"].ToString() : null,
                                        Unit = dcc.Contains("UNIT") ? i["UNIT"].ToString() : null,
                                        ExpDate = dcc.Contains("EXPDATE") ? i["EXPDATE"] : null,
                                        Batch = dcc.Contains("BATCHNO") ? i["BATCHNO"].ToString() : null,
                                        MfgDate = dcc.Contains("MFGDATE") ? i["MFGDATE"] : null,
                                        MRP = dcc.Contains("MRP") ? i["MRP"] : null,
                                        WRate = dcc.Contains("WholesaleRate") ? i["WholesaleRate"] : null,
                                    }))
                {
                    DateTime ExpiryDate = GetDate(lr.ExpDate);
                    DateTime ManufactureDate = GetDate(lr.MfgDate);
                    // A fresh connection is opened and disposed for each row.
                    using (var con = new SqlConnection(GC.DataConnectionString))
                    {
                        con.Open();
                        var sql = "";
                        // With both code columns, an inner join requires the item code and barcode
                        // to match the same active item. With ITEMCODE only, a left join lets
                        // items without a BARCODE row fall back to MI.BARCODE. With BARCODE only,
                        // the match is on BCODE alone. Each query takes TOP 1.
                        if (dcc.Contains("ITEMCODE") && dcc.Contains("BARCODE"))
                        {
                            sql = "SELECT TOP 1 MI.MCODE, MI.MENUCODE, B.BCODE BARCODE, MI.DESCA, MI.VAT, MI.BASEUNIT, MI.RATE_A, MI.PRATE_A, CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN PRATE_A ELSE CRATE END CRATE FROM MENUITEM MI JOIN BARCODE B ON MI.MCODE = B.MCODE WHERE MI.MENUCODE = @MENUCODE AND B.BCODE = @BC and MI.ISACTIVE = 1";
                        }
                        else if (dcc.Contains("ITEMCODE"))
                        {
                            sql = "SELECT TOP 1 MI.MCODE, MI.MENUCODE, ISNULL(B.BCODE, MI.BARCODE) BARCODE, MI.DESCA, MI.VAT, MI.BASEUNIT, MI.RATE_A, MI.PRATE_A, CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN PRATE_A ELSE CRATE END CRATE FROM MENUITEM MI LEFT JOIN BARCODE B ON MI.MCODE = B.MCODE WHERE MI.MENUCODE = @MENUCODE and MI.ISACTIVE = 1";
                        }
                        else if (dcc.Contains("BARCODE"))
                        {
                            sql = "SELECT TOP 1 MI.MCODE, MI.MENUCODE, B.BCODE BARCODE, MI.DESCA, MI.VAT, MI.BASEUNIT, MI.RATE_A, MI.PRATE_A, CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN PRATE_A ELSE CRATE END CRATE FROM MENUITEM MI JOIN BARCODE B ON MI.MCODE = B.MCODE WHERE B.BCODE = @BC and MI.ISACTIVE = 1";
                        }
                        // A row that matches no active item leaves j null and is skipped without
                        // any message.
                        var j = con.Query<CoreLib.Models.TMenuitem>(sql, new { MENUCODE = lr.ITEMCODE, BC = lr.BARCODE }).SingleOrDefault();
                        if (j != null)
                        {
                            CoreLib.Models.AlternateUnit pu;
                            // When a unit is given, it must match one of the item's alternate
                            // units, ignoring case under the current culture, or the whole import
                            // stops. Without a unit, the base unit is used with CONFACTOR 1 and
                            // the item's own rates.
                            if (!string.IsNullOrEmpty(lr.Unit))
                            {
                                var itemUnits = psu.GetItemAltUnits(j.MCODE);
                                if (!itemUnits.Any(x => x.ALTUNIT.Equals(lr.Unit, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    string msgString = "Unit '{0}' does not exists for Item '{1}:{2}'";
                                    MessageBox.Show(String.Format(msgString, lr.Unit, j.MENUCODE, j.DESCA), "Item Import", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    return;
                                }
                                pu = itemUnits.FirstOrDefault(x => x.ALTUNIT.Equals(lr.Unit, StringComparison.CurrentCultureIgnoreCase));
                            }
                            else
                            {
                                pu = new CoreLib.Models.AlternateUnit() { MCODE = j.MCODE, ALTUNIT = j.BASEUNIT, CONFACTOR = 1, PRATE = j.PRATE_A, RATE = j.RATE_A, RATE_B=j.RATE_B };
                            }
                            // For vouchers in SRateVouchers, an imported rate overrides RATE_B
                            // when OnlyWholesaleRateInBackend is 1 and RATE otherwise. For every
                            // other voucher it overrides PRATE.
                            if (lr.Rate != null)
                            {
                                if (TransactionValidator.SRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType))
                                {
                                    if (Helper.GlobalSetting.OnlyWholesaleRateInBackend == 1)
                                        pu.RATE_B=Convert.ToDecimal(lr.Rate);
                                    else 
                                        pu.RATE = Convert.ToDecimal(lr.Rate);
                                }
                                else
                                    pu.PRATE = Convert.ToDecimal(lr.Rate);
                            }
                            // Quantities are stored in base units, for example Quantity 2 with
                            // CONFACTOR 12 gives Quantity 24. With StockOut false this sets
                            // REALQTY_IN 24 and ALTQTY_IN 2, and leaves RealQty and AltQty at 0.
                            // ISVAT is forced to 1 unless EnableNonTaxableSales is 1, when the
                            // item's VAT flag is used. A missing warehouse falls back to
                            // GC.CurWarehouse.
                            var ss = new CoreLib.Models.TrnProd()
                            {
                                ISVAT = (byte)(Helper.GlobalSetting.EnableNonTaxableSales != 1 ? 1 : j.VAT),
                                BC = j.BARCODE,
                                MENUCODE = j.MENUCODE,
                                MCODE = j.MCODE,
                                ITEMDESC = j.DESCA,
                                Quantity = Convert.ToDecimal(lr.Quantity) * pu.CONFACTOR,
                                REALQTY_IN = !StockOut ? Convert.ToDecimal(lr.Quantity) * pu.CONFACTOR : 0,
                                ALTQTY_IN = !StockOut ? Convert.ToDecimal(lr.Quantity) : 0,
                                RealQty = StockOut ? Convert.ToDecimal(lr.Quantity) * pu.CONFACTOR : 0,
                                AltQty = StockOut ? Convert.ToDecimal(lr.Quantity) : 0,
                                WAREHOUSE = lr.Warehouse == null ? GC.CurWarehouse : lr.Warehouse.ToString(),
                                ALTUNIT = pu.ALTUNIT,
                                UNIT = j.BASEUNIT,
                                BATCH = Convert.ToString(lr.Batch == null?"":lr.Batch),
                                EXPDATE = lr.ExpDate == null || lr.ExpDate is DBNull ? (DateTime?)null : ExpiryDate,
                            };
                            // Batch handling runs only when batches are on with BatchMode 0, and
                            // either item-wise batching is off or this item has HASBATCH 1. In
                            // that case an empty batch number aborts the import.
                            if (Helper.GlobalSetting.EnableBatch == 1 && Helper.GlobalSetting.BatchMode == 0)
                            {
                                if (Helper.GlobalSetting.EnableItemWiseBatch == 0 || j.HASBATCH == 1)
                                {
                                    if (string.IsNullOrEmpty(ss.BATCH))
                                    {
                                        MessageBox.Show("BATCHNO is missing on Item '" + j.MENUCODE + ":" + j.DESCA + "'", "Item Import", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return;
                                    }
                                    ss.BatchDetails = daTran.GetBatchDetails(ss.MCODE, ss.BATCH, ss.WAREHOUSE);
                                    // PI and StockIn vouchers may create a batch that does not
                                    // exist yet, while a found batch is flagged IsExisting.
                                    if(new Helper.VoucherTypeEnum[] {Helper.VoucherTypeEnum.PI,Helper.VoucherTypeEnum.StockIn }.Any(x => x == TrnMainBaseModelObj.VoucherType))
                                    {
                                        // A new batch stores sell rates before tax: for a VAT item
                                        // the MRP is divided by VatConRate, so MRP 113 with
                                        // VatConRate 1.13 gives 100. A non-VAT item keeps the MRP
                                        // unchanged, and the wholesale rate follows the same rule.
                                        if (ss.BatchDetails == null)
                                            ss.BatchDetails = new CoreLib.Models.TBatch()
                                            {
                                                BATCHCODE = ss.BATCH,
                                                EXPDATE = ExpiryDate,
                                                MFGDATE = ManufactureDate,
                                                MCODE = ss.MCODE,
                                                PRATE = ss.RATE,
                                                MRP= Convert.ToDecimal(lr.MRP),
                                                SELLRATEBEFORETAX = Convert.ToDecimal(ss.ISVAT != 1 ? Convert.ToDecimal(lr.MRP) : Convert.ToDecimal(lr.MRP) / Helper.GlobalSetting.VatConRate),
                                                W_MRP= Convert.ToDecimal(lr.WRate),
                                                W_SELLRATEBEFORETAX = Convert.ToDecimal(ss.ISVAT != 1 ? Convert.ToDecimal(lr.WRate) : Convert.ToDecimal(lr.WRate) / Helper.GlobalSetting.VatConRate)
                                            };
                                        else ss.BatchDetails.IsExisting = true;
                                    }
                                    else
                                    {
                                        // Other vouchers need the batch to exist already.
                                        if (ss.BatchDetails == null)
                                        {
                                            MessageBox.Show("Batch '" + ss.BATCH + "' does not exists for Item '" + j.MENUCODE + ":" + j.DESCA + "'", "Item Import", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                            return;
                                        }
                                        // The stock check uses RealQty, which is 0 unless StockOut
                                        // is true, so for an inward import this comparison cannot
                                        // fail.
                                        if (ss.BatchDetails.STOCK < ss.RealQty)
                                        {
                                            MessageBox.Show("Entered Quantity exceeds Stock Qty for Batch '" + ss.BATCH + "' for Item '" + j.MENUCODE + ":" + j.DESCA + "' ", "Item Import", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                            return;
                                        }
                                        ss.BatchDetails.IsExisting = true;
                                    }
                                }
                            }
                            // The chosen unit is passed on only after batch details are settled,
                            // then the line is kept.
                            SetAltRate(ss, pu);
                            _productsObjList.Add(ss);
                        }
                    }
                }
                // The whole product list is replaced, not appended to.
                TrnMainBaseModelObj.ProdList = _productsObjList.ToObservableCollection();
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost error's message. The preview dialog is
                // modal and shows the source table.
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, GC.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                new Controls.wExcelDataPreview(_dataTable).ShowDialog();
            }
            finally
            {
                // This runs on every exit from the try, including the early returns inside the
                // loop.
                _productsObjList.Clear();
            }
        }
    }
}
