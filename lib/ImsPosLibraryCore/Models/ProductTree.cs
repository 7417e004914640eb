namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A node of the expanded product tree (TreeExpand_function) as a report's group-path choice.
    /// </summary>
    public class ProductTree
    {
        public string Mcode { get; set; }
        public string Code { get; set; }
        public string Desca { get; set; }
        public int Level { get; set; }
        public string Type { get; set; }
        public string Path { get; set; }
        public string Parent { get; set; }
    }
}
