/*
 * Holds one line of a reference document with its codes, description, unit, batch, rate and
 * amounts, and reports through IDataErrorInfo when Qty exceeds Quantity; the validation members
 * are kept out of JSON output.
 */
using ImsPosLibraryCore.Helper;
using Newtonsoft.Json;
namespace POS.Models
{
    public class RefListModel : BaseModel, System.ComponentModel.IDataErrorInfo
    {
        public int SNO
        { get; set; }
        public string MCODE
        { get; set; }
        public string MENUCODE
        { get; set; }
        public decimal Quantity
        { get; set; }
        public decimal RATE
        { get; set; }
        public decimal AMOUNT
        { get; set; }
        public decimal VAT
        { get; set; }
        public string DESCA
        { get; set; }
        public string UNIT
        { get; set; }
        public decimal Qty
        { get; set; }
        public string Batch
        { get; set; }
        /// <summary>
        /// Only the Quantity and Qty columns are checked. Quantity 5 with Qty 7 yields the message,
        /// while equal values pass. Error repeats the same test for the whole row.
        /// </summary>
        [JsonIgnore]
        public string this[string columnName]
        {
            get
            {
                var returnmessage = string.Empty;

                if (columnName == "Quantity" || columnName == "Qty")
                {
                    if (Quantity < Qty)
                    {
                        returnmessage = "Transaction Quantity is greater than Reference Quantity";
                    }
                }

                return returnmessage;
            }
        }
        [JsonIgnore]
        public string Error
        {
            get
            {
                string ret = string.Empty;
                if (Qty > Quantity)
                {
                    ret = "Transaction Quantity is greater than Reference Quantity";

                }
                return ret;
            }

        }
    }
}
