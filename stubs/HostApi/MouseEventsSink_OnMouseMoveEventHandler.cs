// Stand-in for the CAD host's API: the handler of a mouse event in the graphics window.
namespace Inventor
{
    public delegate void MouseEventsSink_OnMouseMoveEventHandler(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Point ModelPosition, Point2d ViewPosition, View View);
}
