// Stand-in for the electrical catalog's shared controls: the catalog grid's model: its settings, its catalog store and
// the catalog view shown.
namespace Autodesk.Electrical.SharedControl
{
    using System.Collections.Generic;
    using System.Data;
    using Autodesk.Electrical.AceDataStore.Common;
    using Autodesk.Electrical.Database;

    public class CatalogGridViewModel
    {
        private static CatalogGridViewModel s_instance;
        private ICatalogStore m_store;

        public static CatalogGridViewModel GetInstance(bool create)
        {
            if (s_instance == null && create)
            {
                s_instance = new CatalogGridViewModel();
            }
            return s_instance;
        }

        public CatalogGridEnv CatalogEnvironment { get; set; } = new CatalogGridEnv();

        /// <summary>The store of the settings' database (the default one, else the template).</summary>
        public ICatalogStore CatalogStore
        {
            get
            {
                string path = CatalogEnvironment.DefaultDbFullPath ?? CatalogEnvironment.TemplateDbFullPath;
                if (m_store == null || m_store.DbFullPath != path)
                {
                    m_store = CatalogStoreFactory.Instance.CreateCatalogStore(path);
                }
                return m_store;
            }
        }

        public DataView CurCatalogView { get; private set; }

        public void ClearCatalogCache() => CurCatalogView = null;

        public bool ConnectToCatalogStore(out AceDataAccessException ex)
        {
            ex = null;
            try
            {
                CatalogStore.Connect();
                return true;
            }
            catch (AceDataAccessException failure)
            {
                ex = failure;
                return false;
            }
        }

        public Dictionary<string, string> GetCategoryNamesAndDescriptions() =>
            Connected() ? CatalogStore.getCategoryNamesAndDescriptions() : null;

        public Dictionary<string, string> GetTerminalAdditionalInformation(CatLkupData catalogData) =>
            Connected() ? CatalogStore.getTerminalAdditionalInformation(catalogData.TableName ?? catalogData.FamilyName,
                new CatalogItemID(catalogData.Mfg, catalogData.CatalogNum, catalogData.AssemblyCode)) : null;

        private bool Connected()
        {
            if (ConnectToCatalogStore(out AceDataAccessException ex))
            {
                return true;
            }
            CatalogGrid.DatabaseConnectionErrorPopup(ex);
            return false;
        }
    }
}
