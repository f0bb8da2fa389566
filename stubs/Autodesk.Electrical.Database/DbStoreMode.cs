// Stand-in for the electrical catalog database library: the kind of database behind the catalog.
namespace Autodesk.Electrical.Database
{
    public enum DbStoreMode
    {
        ACCESS,
        SQL
    }
}
