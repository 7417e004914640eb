using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of the DIVISION table (a branch).</summary>
    public class TDivision : BaseModel
    {
        public string INITIAL { get; set; }
        public string NAME { get; set; }
        public string COMADD { get; set; }
        public string ACID { get; set; }
        public string TransferInAC { get; set; }
        public string RATEGROUPID { get; set; }
        public string TransferOutAC { get; set; }
        public bool IsBranchOnCentralServer { get; set; }

        /// <summary>Copies the division's values onto target and returns it.</summary>
        public TDivision getBaseObject(TDivision target)
        {
            return GlobalClass.CopyPropertyValues(this, target);
        }
    }
}
