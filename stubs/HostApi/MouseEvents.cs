// Stand-in for the CAD host's API: the mouse events of a running interaction.
namespace Inventor
{
    public interface MouseEvents
    {
        bool MouseMoveEnabled { get; set; }
        event MouseEventsSink_OnMouseDownEventHandler OnMouseDown;
        event MouseEventsSink_OnMouseUpEventHandler OnMouseUp;
        event MouseEventsSink_OnMouseMoveEventHandler OnMouseMove;
        event MouseEventsSink_OnMouseClickEventHandler OnMouseClick;
        event MouseEventsSink_OnMouseDoubleClickEventHandler OnMouseDoubleClick;
    }
}
