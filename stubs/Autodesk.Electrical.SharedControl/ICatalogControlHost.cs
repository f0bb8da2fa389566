// Stand-in for the electrical catalog's shared controls: the window around the catalog grid.
namespace Autodesk.Electrical.SharedControl
{
    public interface ICatalogControlHost
    {
        void CloseWindow(bool bCancel);
        void UpdateTitle(bool bEditMode);
    }
}
