// Stand-in for the CAD host's API: the drawing sheet size values that the callers name.
namespace Inventor
{
    public enum DrawingSheetSizeEnum
    {
        kDefaultDrawingSheetSize,
    }
}
