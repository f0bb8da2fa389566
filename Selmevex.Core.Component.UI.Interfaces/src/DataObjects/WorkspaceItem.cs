using System.Collections.ObjectModel;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A source or transformation of a workspace: its name, its file (relative to the workspace folder, or
    /// absolute) and its sub-items.
    /// </summary>
    public class WorkspaceItem : ObservableObject
    {
        private string m_name;
        private string m_filePath;

        public WorkspaceItem(string name, string filePath)
        {
            m_name = name;
            m_filePath = filePath;
        }

        public ObservableCollection<WorkspaceSubItem> SubItems { get; } = new ObservableCollection<WorkspaceSubItem>();

        public string Name
        {
            get { return m_name; }
            set { Set(ref m_name, value); }
        }

        public string FilePath
        {
            get { return m_filePath; }
            set
            {
                if (Set(ref m_filePath, value))
                    RaisePropertyChanged(nameof(IsRelativePath));
            }
        }

        public bool IsRelativePath => !string.IsNullOrEmpty(FilePath) && !System.IO.Path.IsPathRooted(FilePath);
    }
}
