// Stand-in for the electrical catalog database library: makes the catalog store of the database in use (Access files
// only here).
namespace Autodesk.Electrical.Database
{
    public class CatalogStoreFactory
    {
        private static CatalogStoreFactory s_instance;

        public static CatalogStoreFactory Instance => s_instance ?? (s_instance = new CatalogStoreFactory());

        public DbStoreMode DbMode { get; set; } = DbStoreMode.ACCESS;

        public ICatalogStore CreateCatalogStore(string dbFullPath) => new AccessCatalogStore(dbFullPath);
    }
}
