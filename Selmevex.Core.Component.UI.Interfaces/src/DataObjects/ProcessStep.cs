using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A step of a process plan: its name, its place among its siblings (Index), its sub-steps, the entities (part
    /// ids) it shows, and whether it takes its own camera.
    /// </summary>
    public class ProcessStep : ObservableObject
    {
        private string m_name;
        private int m_index;
        private bool m_isSelected;
        private bool m_useThisCamera;

        public ProcessStep(string name)
        {
            m_name = name;
            Children.CollectionChanged += (sender, e) => Renumber(Children);
        }

        public ObservableCollection<ProcessStep> Children { get; } = new ObservableCollection<ProcessStep>();
        public HashSet<int> Entities { get; } = new HashSet<int>();

        public string Name
        {
            get { return m_name; }
            set { Set(ref m_name, value); }
        }

        public int Index
        {
            get { return m_index; }
            private set { Set(ref m_index, value); }
        }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set { Set(ref m_isSelected, value); }
        }

        public bool UseThisCamera
        {
            get { return m_useThisCamera; }
            set { Set(ref m_useThisCamera, value); }
        }

        internal static void Renumber(IList<ProcessStep> steps)
        {
            for (int i = 0; i < steps.Count; i++)
                steps[i].Index = i;
        }
    }
}
