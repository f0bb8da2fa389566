// Stand-in for the CAD host's API: the application's projects: the active project's file locations and the design projects.
namespace Inventor
{
    public partial class ApplicationObject
    {
        private FileLocationsObject m_fileLocations;

        public FileLocations FileLocations => m_fileLocations ??= new FileLocationsObject();
        public DesignProjectManager DesignProjectManager => new DesignProjectManagerObject(FileLocations);
    }
}
