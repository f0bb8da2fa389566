// Stand-in for the electrical catalog database library: the catalog's tables and the 3D part names of its items.
namespace Autodesk.Electrical.Database
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using Autodesk.Electrical.AceDataStore.Common;

    public interface ICatalogStore
    {
        string DbFullPath { get; }
        void Connect();
        Dictionary<string, string> getCategoryNamesAndDescriptions();
        Dictionary<string, string> getTerminalAdditionalInformation(string catName, CatalogItemID catId);
        void add3dPartName(string catName, CatalogItemID catId, string partName, string description, DataView catalogView);
        bool get3dPartNames(string catName, CatalogItemID catId, out OrderedDictionary partNames);
        DataTable getCachedTable();
        void updateCachedSymbolNames(string catName, CatalogItemID catId, bool is2d, string blockName, DataView view);
    }
}
