// Stand-in for the CAD host's API: the dockable windows that add-ins created; a second window under an internal name is refused.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class DockableWindowsObject : DockableWindows
    {
        private readonly List<DockableWindowObject> m_windows = new List<DockableWindowObject>();

        public int Count => m_windows.Count;

        public DockableWindowsEvents Events { get; } = new DockableWindowsEventsObject();

        /// <summary>The application whose windows these are.</summary>
        internal object Application { get; set; }

        public IEnumerator GetEnumerator() => m_windows.GetEnumerator();

        public DockableWindow Add(string ClientId, string InternalName, string Title)
        {
            if (m_windows.Any(w => w.InternalName == InternalName))
            {
                throw new ArgumentException("A dockable window named " + InternalName + " exists");
            }
            var window = new DockableWindowObject(ClientId, InternalName, Title, m_windows) { Application = Application };
            m_windows.Add(window);
            return window;
        }
    }
}
