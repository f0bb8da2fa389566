// Stand-in for the electrical catalog database library: a catalog in an Access database file. No Access engine runs
// here, so connecting fails and nothing is read or written.
namespace Autodesk.Electrical.Database
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using Autodesk.Electrical.AceDataStore.Common;

    internal class AccessCatalogStore : ICatalogStore
    {
        internal AccessCatalogStore(string dbFullPath)
        {
            DbFullPath = dbFullPath;
        }

        public string DbFullPath { get; }

        public void Connect() =>
            throw new AceDataAccessException("The Microsoft Access database engine is not installed: " + DbFullPath + " can't be opened.");

        public Dictionary<string, string> getCategoryNamesAndDescriptions()
        {
            Connect();
            return null;
        }

        public Dictionary<string, string> getTerminalAdditionalInformation(string catName, CatalogItemID catId)
        {
            Connect();
            return null;
        }

        public void add3dPartName(string catName, CatalogItemID catId, string partName, string description, DataView catalogView) => Connect();

        public bool get3dPartNames(string catName, CatalogItemID catId, out OrderedDictionary partNames)
        {
            partNames = null;
            Connect();
            return false;
        }

        // Nothing has been read, so nothing is cached.
        public DataTable getCachedTable() => null;

        // Nothing has been read, so no cached view holds the item.
        public void updateCachedSymbolNames(string catName, CatalogItemID catId, bool is2d, string blockName, DataView view)
        {
        }
    }
}
