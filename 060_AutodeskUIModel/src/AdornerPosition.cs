/*
 * Nine adorner placements: a default, four center-corner positions and four corners.
 */
namespace Autodesk.UIModel
{
    public enum AdornerPosition
    {
        Default = 0,
        CenterTopLeft,
        CenterTopRight,
        CenterBottomLeft,
        CenterBottomRight,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
