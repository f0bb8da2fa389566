// Stand-in for the CAD host's API: the mouse events of an interaction; the host program (or a test) plays the user's
// mouse: a move is reported only while MouseMoveEnabled, a click as down, up and click.
namespace Inventor
{
    public class MouseEventsObject : MouseEvents
    {
        public bool MouseMoveEnabled { get; set; }
        public event MouseEventsSink_OnMouseDownEventHandler OnMouseDown;
        public event MouseEventsSink_OnMouseUpEventHandler OnMouseUp;
        public event MouseEventsSink_OnMouseMoveEventHandler OnMouseMove;
        public event MouseEventsSink_OnMouseClickEventHandler OnMouseClick;
        public event MouseEventsSink_OnMouseDoubleClickEventHandler OnMouseDoubleClick;

        public void Move(Point ModelPosition, View View)
        {
            if (MouseMoveEnabled)
            {
                OnMouseMove?.Invoke(0, ShiftStateEnum.kShiftStateNone, ModelPosition, ViewPoint(ModelPosition), View);
            }
        }

        public void Click(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Point ModelPosition, View View)
        {
            Point2d at = ViewPoint(ModelPosition);
            OnMouseDown?.Invoke(Button, ShiftKeys, ModelPosition, at, View);
            OnMouseUp?.Invoke(Button, ShiftKeys, ModelPosition, at, View);
            OnMouseClick?.Invoke(Button, ShiftKeys, ModelPosition, at, View);
        }

        public void DoubleClick(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Point ModelPosition, View View) =>
            OnMouseDoubleClick?.Invoke(Button, ShiftKeys, ModelPosition, ViewPoint(ModelPosition), View);

        // The stand-in's views look along -Z at the model's origin, one unit a pixel.
        private static Point2d ViewPoint(Point modelPosition) => new Point2dObject(modelPosition.X, -modelPosition.Y);
    }
}
