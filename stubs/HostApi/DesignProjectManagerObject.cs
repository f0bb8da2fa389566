// Stand-in for the CAD host's API: the design projects: the active one is the file locations' project file.
namespace Inventor
{
    public partial class DesignProjectManagerObject : DesignProjectManager
    {
        private readonly FileLocations m_fileLocations;

        internal DesignProjectManagerObject(FileLocations fileLocations)
        {
            m_fileLocations = fileLocations;
        }

        public DesignProject ActiveDesignProject => new DesignProjectObject(m_fileLocations.FileLocationsFile);
    }
}
