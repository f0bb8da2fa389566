// Stand-in for the CAD host's API: what the interactive add-ins use of ApplicationObject: the status bar, transient
// geometry and bodies, the change manager, the design projects, the frame, and the environment changes that follow the
// active document.
namespace Inventor
{
    public partial class ApplicationObject
    {
        private _Document m_activeDocument;

        public ChangeManager ChangeManager { get; } = new ChangeManagerObject();
        public string StatusBarText { get; set; } = "";
        public TransientGeometry TransientGeometry { get; } = new TransientGeometryObject();
        public TransientBRep TransientBRep { get; } = new TransientBRepObject();

        // The stand-in's frame: 1024 by 768 at the screen's origin.
        public void GetAppFrameExtents(out int Left, out int Top, out int Width, out int Height)
        {
            Left = 0;
            Top = 0;
            Width = 1024;
            Height = 768;
        }

        /// <summary>When the active environment changed with the active document, the old one is terminated and the new one
        /// activated (the user interface events).</summary>
        private void EnvironmentChanged(Environment before)
        {
            if (ActiveEnvironment.InternalName != before.InternalName)
            {
                var events = (UserInterfaceEventsObject)UserInterfaceManager.UserInterfaceEvents;
                events.EnvironmentChange(before, EnvironmentStateEnum.kTerminateEnvironmentState);
                events.EnvironmentChange(ActiveEnvironment, EnvironmentStateEnum.kActivateEnvironmentState);
            }
        }
    }
}
