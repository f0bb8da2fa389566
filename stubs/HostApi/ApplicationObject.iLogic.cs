// Stand-in for the CAD host's API: what the iLogic add-in reads of the application: the frame's place and size, the
// colour scheme, the client operation and file access events.
namespace Inventor
{
    public partial class ApplicationObject
    {
        public ColorScheme ActiveColorScheme { get; } = new ColorSchemeObject("Light");
        public ClientOperationEventsObject ClientOperationEvents { get; } = new ClientOperationEventsObject();
        ClientOperationEvents Application.ClientOperationEvents => ClientOperationEvents;
        public FileAccessEventsObject FileAccessEvents { get; } = new FileAccessEventsObject();
        FileAccessEvents Application.FileAccessEvents => FileAccessEvents;
        // The frame of GetAppFrameExtents.
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 1024;
        public int Height { get; set; } = 768;
        public bool Visible { get; set; } = true;
        // Usage waypoints are written (kept in Waypoints), never sent.
        public bool IsCIPEnabled => true;
        // No recorded transcript is replayed here.
        public bool _IsReplayingTranscript => false;
    }
}
