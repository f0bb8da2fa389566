// Stand-in for the electrical catalog's shared controls: what the catalog grid is shown for.
namespace Autodesk.Electrical.SharedControl
{
    public enum Mode
    {
        BROWSER,
        Catalog,
        EDIT,
        LKUP
    }
}
