/*
 * Imports transaction lines into the entry form from a spreadsheet, choosing a loader by the
 * selected import format and passing whether the form is in stock-out mode. Afterwards it
 * recomputes quantity and bill totals, sums each line's GENERIC amount into total, and clears the
 * line-entry fields.
 */
using System;
using System.Linq;
using POS.Models;
using POS.ViewModel;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Windows;
using NLog;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        protected override void ExecuteImport(object obj)
        {
            // Formats match exactly and case-sensitively; any other value falls through to the
            // generic table import.
            if (ImportFormat == "Item Import Format")
                GetItemImportFormat(FormInventoryMode.Equals("Out", StringComparison.CurrentCultureIgnoreCase));
            else if (ImportFormat == "Vehicle Import Format")
                VehicleImportLoad(CsvToDataTable.getExcelDataToDataTable(), FormInventoryMode.Equals("Out", StringComparison.CurrentCultureIgnoreCase), false);
            else
                convertDataTableToObsCollection(CsvToDataTable.getExcelDataToDataTable(), FormInventoryMode.Equals("Out", StringComparison.CurrentCultureIgnoreCase));

            // Totals are recomputed even when the item import stops early, so they then reflect
            // the unchanged list.
            TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
            TrnMainBaseModelObj.ReCalculateBill();


            // GENERIC holds the line amount as text; item-import lines set it to PRate times QTY,
            // so 12.5 × 4 gives "50.00".
            total = TrnMainBaseModelObj.ProdList.Sum(i => i.GENERIC.ToDecimal()).ToString();

            TrnProdObj = new TrnProd { WAREHOUSE = GlobalClass.CurWarehouse };
            productObj = new Product();
            BARCODE = null;

            EditEnabled = true;

        }

        internal void GetItemImportFormat(bool StockOut = false)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.DefaultExt = ".XML"; //Extension name
            openFileDialog1.Filter = "Excel Files(*.xlsx)|*.xlsx|All Files(*.*)|*.*";//Filter
            openFileDialog1.ShowDialog(); //Open dialogue

            var import = new NewImportViewModels { FileName = openFileDialog1.FileName };


            import.ExcelImport();

            import.ImportItem();

            // Returning here leaves the existing product list in place.
            if (!import.ImportSuccess) return;

            // Sales-rate voucher types price lines at MRP, and all others at PRate.
            var IsSRate = TransactionValidator.SRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType);

            TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>(import.ImportedItems.Select(x => new TrnProd
            {
                ISVAT = (byte)(GlobalSetting.EnableNonTaxableSales == 1 ? x.VAT : 1),
                BC = x.Barcode,
                MENUCODE = x.ItemCode,
                MCODE = x.MCODE,
                ITEMDESC = x.ItemDescription,
                RATE = IsSRate ? x.MRP : x.PRate,
                REALRATE = IsSRate ? x.MRP : x.PRate,
                ALTRATE = IsSRate ? x.MRP : x.PRate,
                Quantity = x.QTY,
                REALQTY_IN = StockOut ? 0 : x.QTY,
                ALTQTY_IN = StockOut ? 0 : x.QTY,
                RealQty = StockOut ? x.QTY : 0,
                AltQty = StockOut ? x.QTY : 0,
                WAREHOUSE = GlobalClass.CurWarehouse,
                UNIT = x.Unit,
                ALTUNIT = x.Unit,
                GENERIC = (x.PRate * x.QTY).ToString("#0.00"),
            }));
        }
    }

}
