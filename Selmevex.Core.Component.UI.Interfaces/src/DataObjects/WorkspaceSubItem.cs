namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A part of a workspace item that can be shown by itself (a document of a source, an output of a
    /// transformation).
    /// </summary>
    public class WorkspaceSubItem : ObservableObject
    {
        public WorkspaceSubItem(WorkspaceItem parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public WorkspaceItem Parent { get; }
        public string Name { get; }
    }
}
