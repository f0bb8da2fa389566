// Stand-in for the CAD host's API: the design projects that the application knows: one, "Default" (no project
// file), which is active; activating another makes that one active.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class DesignProjectManagerObject : DesignProjectManager, DesignProjects
    {
        private readonly List<DesignProjectObject> m_projects = new List<DesignProjectObject>();

        internal DesignProjectManagerObject()
        {
            var project = new DesignProjectObject(this, "Default", "");
            m_projects.Add(project);
            ActiveDesignProject = project;
        }

        public DesignProject ActiveDesignProject { get; internal set; }
        public DesignProjects DesignProjects => this;
        public int Count => m_projects.Count;

        public IEnumerator GetEnumerator() => m_projects.GetEnumerator();
    }
}
