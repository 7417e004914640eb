namespace ImsPosLibraryCore.Models
{
    /// <summary>What the account tree reads of a node that is an account or an account group.</summary>
    public interface IACCOUNT
    {
        string ACID { get; }
        string ACNAME { get; }
        string ACCODE { get; }
        string TYPE { get; }
        string ACTYPE { get; }
        string PType { get; }
        byte LEVELS { get; }
        byte HASSUBLEDGER { get; }
        byte ISACTIVE { get; }
        byte BlockNegativeBalance { get; }
        byte IsBasicAc { get; }
        bool IsGroup { get; }
    }
}
