// Stand-in for the electrical catalog's shared controls: a catalog item picked in the grid.
namespace Autodesk.Electrical.SharedControl
{
    public class RowInfo
    {
        public string FamilyName { get; set; }
        public string Mfg { get; set; }
        public string CatalogNum { get; set; }
        public string AssemblyCode { get; set; }
        public string Rating { get; set; }
    }
}
