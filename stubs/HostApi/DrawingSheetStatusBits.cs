// Stand-in for the CAD host's API: the drawing sheet status bits values that the callers name.
namespace Inventor
{
    public enum DrawingSheetStatusBits
    {
    }
}
