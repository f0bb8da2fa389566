// Stand-in for the CAD host's API: an interaction's select and mouse events, its graphics, cursor and status text.
namespace Inventor
{
    public partial class InteractionEventsObject
    {
        public SelectEventsObject SelectEvents { get; } = new SelectEventsObject();
        public MouseEventsObject MouseEvents { get; } = new MouseEventsObject();
        public TriadEvents TriadEvents { get; } = new TriadEventsObject();
        public InteractionGraphicsObject InteractionGraphics { get; } = new InteractionGraphicsObject();
        public string StatusBarText { get; set; } = "";
        public bool InteractionDisabled { get; set; }
        public CursorTypeEnum Cursor { get; private set; }
        SelectEvents InteractionEvents.SelectEvents => SelectEvents;
        MouseEvents InteractionEvents.MouseEvents => MouseEvents;
        InteractionGraphics InteractionEvents.InteractionGraphics => InteractionGraphics;

        /// <summary>
        /// Only records the cursor type and ignores CursorData and HotSpotX; nothing is drawn,
        /// while the host changes the cursor it shows.
        /// </summary>
        public void SetCursor(CursorTypeEnum CursorType, object CursorData = null, object HotSpotX = null) => Cursor = CursorType;
    }
}
