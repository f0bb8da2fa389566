// Stand-in for the electrical catalog's shared controls: what a catalog look-up searches for and what it found.
namespace Autodesk.Electrical.SharedControl
{
    public class CatLkupData
    {
        public string FamilyName { get; set; }
        public string TableName { get; set; }
        public string Mfg { get; set; }
        public string CatalogNum { get; set; }
        public string AssemblyCode { get; set; }
        public string Rating { get; set; }
    }
}
