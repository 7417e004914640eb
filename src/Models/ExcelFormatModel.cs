/*
 * Defines flat row types for spreadsheet data: item master rows (ExcelFormatModel), division rate
 * rows, invoice rows with derived tax amounts, and migration rows. ExcelFormatModel trims its
 * category, code, description and barcode values. It also builds a backslash-separated category
 * path, rooted at PRODUCTS, from its four category levels. ExcelInvoice computes taxable,
 * non-taxable, VAT and total amounts from Qty, Rate, its VAT flag and GlobalSetting.VATRate,
 * whereas MigrationData only stores those amounts as given.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;

namespace POS.Models
{
    /// <summary>
    /// A plain per-item rate row for one division; MRP, DivRate and NewRate are stored side by side
    /// and nothing is computed here.
    /// </summary>
    public class DivisionWiseRateDto

    {
        public int SNO { get; set; }
        public string Division { get; set; }
        public TDivision DivisionItem { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string Unit { get; set; }
        public decimal Mrp { get; set; }
        public decimal DivRate { get; set; }
        public decimal NewRate { get; set; }
        public string MCode { get; set; }
    }
    public class ExcelFormatModel
    {
        public string MCODE { get; set; }
        /// <summary>
        /// Trimming happens in both the setter and the getter, and the ?. operator keeps null as
        /// null instead of throwing. For example, setting "  Shoes " stores and returns "Shoes".
        /// </summary>
        public string MainGroup { get { return _MainGroup?.Trim(); } set { _MainGroup = value?.Trim(); } }
        public string MainCategory { get { return _MainCategory?.Trim(); } set { _MainCategory = value?.Trim(); } }
        public string SubCategory { get { return _SubCategory?.Trim(); } set { _SubCategory = value?.Trim(); } }
        public string SuperCategory { get { return _SuperCategory?.Trim(); } set { _SuperCategory = value?.Trim(); } }
        public string ItemCode { get { return _ItemCode?.Trim(); } set { _ItemCode = value?.Trim(); } }
        public string ItemDescription { get { return _ItemDescription?.Trim(); } set { _ItemDescription = value?.Trim(); } }
        public string Barcode { get { return _Barcode?.Trim(); } set { _Barcode = value?.Trim(); } }
        /// <summary>
        /// The fields from Colour onward are stored untrimmed, unlike the category, code,
        /// description and barcode fields above.
        /// </summary>
        public string Colour { get; set; }
        public string Size { get; set; }
        public string Materials { get; set; }
        public string Gender { get; set; }
        public string Season { get; set; }
        public string Measurement { get; set; }
        public string TopBottom { get; set; }
        public decimal QTY { get; set; }
        public decimal PRate { get; set; }
        /// <summary>
        /// These defaults apply when a row leaves the value unset: Unit is "PC", the VAT flag is 1
        /// and ExRate is 1.
        /// </summary>
        public string Unit { get; set; } = "PC";
        public decimal MRP { get; set; }
        public string MCAT { get; set; }
        public byte VAT { get; set; } = 1;
        public decimal ExRate { get; set; } = 1;
        /// <summary>
        /// BC is an alias for Barcode: reads and writes go through Barcode, so values set via BC
        /// are trimmed too.
        /// </summary>
        public string BC { get { return Barcode; } set { Barcode = value; } }
        public string Warehouse { get; set; }
        public string SupCode { get; set; }
        public string BATCH { get; set; }
        public decimal RATE_B { get; set; }
        public decimal LabeledMRP { get; set; }
        public string Generic { get; set; }
        public string SupName { get; set; }
        public string SupDDA { get; set; }
        public string SupNCDA { get; set; }
        public string Manufacturer { get; set; }
        public string AltUnit { get; set; }
        public Decimal ConFactor { get; set; }
        public int LeadTime { get; set; }
        private string _SuperCategory;
        private string _MainGroup;
        private string _MainCategory;
        private string _SubCategory;
        private string _ItemCode;
        private string _Barcode;
        private string _ItemDescription;

        /// <summary>
        /// The branches go from fewest to most levels, and each is chosen by which deeper levels
        /// are empty. For example, MainGroup "Apparel" and MainCategory "Shirts" with the rest
        /// empty give PRODUCTS\Apparel\Shirts. A level is written whenever any deeper level is set,
        /// even if that level is itself empty. So an empty MainGroup with MainCategory "Shirts"
        /// gives PRODUCTS, two backslashes in a row, then Shirts.
        /// </summary>
        public string Parent
        {
            get
            {
                if (string.IsNullOrEmpty(MainGroup) && string.IsNullOrEmpty(MainCategory) && string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return string.Format("PRODUCTS");
                else if (string.IsNullOrEmpty(MainCategory) && string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return string.Format("PRODUCTS\\{0}", MainGroup);
                else if (string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return string.Format("PRODUCTS\\{0}\\{1}", MainGroup, MainCategory);
                else if (string.IsNullOrEmpty(SuperCategory))
                    return string.Format("PRODUCTS\\{0}\\{1}\\{2}", MainGroup, MainCategory, SubCategory);
                else
                    return string.Format("PRODUCTS\\{0}\\{1}\\{2}\\{3}", MainGroup, MainCategory, SubCategory, SuperCategory);
            }
        }
        /// <summary>
        /// Path uses the same cascade as Parent with ItemDescription appended as the last segment,
        /// so it equals Parent plus a backslash and the description. With the example above and
        /// ItemDescription "Oxford", it gives PRODUCTS\Apparel\Shirts\Oxford. A null
        /// ItemDescription leaves a trailing backslash.
        /// </summary>
        public string Path
        {
            get
            {
                if (string.IsNullOrEmpty(MainGroup) && string.IsNullOrEmpty(MainCategory) && string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return "PRODUCTS\\" + ItemDescription;
                else if (string.IsNullOrEmpty(MainCategory) && string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return "PRODUCTS\\" + MainGroup + "\\" + ItemDescription;
                else if (string.IsNullOrEmpty(SubCategory) && string.IsNullOrEmpty(SuperCategory))
                    return "PRODUCTS\\" + MainGroup + "\\" + MainCategory + "\\" + ItemDescription;
                else if (string.IsNullOrEmpty(SuperCategory))
                    return "PRODUCTS\\" + MainGroup + "\\" + MainCategory + "\\" + SubCategory + "\\" + ItemDescription;
                else
                    return "PRODUCTS\\" + MainGroup + "\\" + MainCategory + "\\" + SubCategory + "\\" + SuperCategory + "\\" + ItemDescription;
            }
        }
    }

    public class ExcelInvoice
    {
        public string MainGroup { get; set; }
        public string OrderId { get; set; }
        public string ProductId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerPanNo { get; set; }
        public string ItemDescription { get; set; }
        public string ProductName { get; set; }
        public string Barcode { get; set; }
        public string Color { get; set; }        
        public string Size { get; set; }
        public string Materials { get; set; }
        public decimal Qty { get; set; }
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public byte VAT { get; set; }
        /// <summary>
        /// The VAT byte selects the column: 1 puts Qty * Rate in Taxable, 0 puts it in NonTaxable,
        /// and any other value leaves both at zero. Discount is not subtracted in any of these
        /// amounts.
        /// </summary>
        public decimal Taxable { get { return VAT == 1 ? (Qty * Rate) : 0; } }
        public decimal NonTaxable { get { return VAT == 0 ? (Qty * Rate) : 0; } }
        /// <summary>
        /// Vat applies GlobalSetting.VATRate to Taxable only, and Total adds the two, so a row with
        /// VAT 0 has a Vat and Total of zero. For example, Qty 2, Rate 50 and VAT 1 give Taxable
        /// 100 and a Total of 100 plus 100 times VATRate.
        /// </summary>
        public decimal Vat { get { return Taxable * GlobalSetting.VATRate; } }
        public decimal Total { get { return Taxable + Vat; } }
        public string MCODE { get; set; }
        public string MGROUP { get; set; }
        public string PATH { get; set; }
    }

    /// <summary>
    /// Each record carries bill-level fields (BillNo, dates, customer, user, terminal) together
    /// with one item's line fields and their stored amounts.
    /// </summary>
    public class MigrationData
    {
        public string BillNo { get; set; }
        public string DIVISION { get; set; }
        public string PhiscalId { get; set; }
        public string VNum { get; set; }
        public int Sno { get; set; }
        public DateTime TrnDate { get; set; }
        public string TrnTime { get; set; }
        public string TrnMode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerPanNo { get; set; }
        public string TrnUser { get; set; }
        public string RefBillNo { get; set; }
        public string Remarks { get; set; }
        public string Terminal { get; set; }
        public string InvoiceType { get; set; }
        public string SkuCode { get; set; }
        public string ItemDesc { get; set; }
        public string UOM { get; set; }
        public string Barcode { get; set; }
        public string Batch { get; set; }
        public string Warehouse { get; set; }
        public string Color { get; set; }        
        public string Size { get; set; }
        public string Materials { get; set; }
        public decimal Quantity { get; set; }
        public decimal Rate { get; set; }
        public decimal Amount { get; set; }
        public decimal Discount { get; set; }
        public decimal ServiceTax { get; set; }
        public decimal Taxable { get; set; }
        public decimal NonTaxable { get; set; }
        public decimal Vat { get; set; }
        public decimal NetAmount { get; set; }
    }
}
