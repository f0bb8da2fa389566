// Stand-in for the CAD host's API: the design projects known to the host (the active one).
namespace Inventor
{
    using System.Collections;

    public class DesignProjectsObject : DesignProjects
    {
        private readonly DesignProject[] m_projects;

        internal DesignProjectsObject(params DesignProject[] projects)
        {
            m_projects = projects;
        }

        public int Count => m_projects.Length;
        public IEnumerator GetEnumerator() => m_projects.GetEnumerator();
    }
}
