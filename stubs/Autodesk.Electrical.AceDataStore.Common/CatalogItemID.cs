// Stand-in for the electrical catalog's data store: the id of a catalog item (manufacturer, catalog number, assembly code).
namespace Autodesk.Electrical.AceDataStore.Common
{
    public class CatalogItemID
    {
        public CatalogItemID(string mfg, string catalogNum, string assemblyCode)
        {
            Mfg = mfg;
            CatalogNum = catalogNum;
            AssemblyCode = assemblyCode;
        }

        public string Mfg { get; }
        public string CatalogNum { get; }
        public string AssemblyCode { get; }

        public override string ToString() => Mfg + "/" + CatalogNum + "/" + AssemblyCode;
    }
}
