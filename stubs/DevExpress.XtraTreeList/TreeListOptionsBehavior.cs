// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how a tree list behaves: editing and the third check state.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AllowIndeterminateCheckState { get; set; }
        public TreeListEditorShowMode EditorShowMode { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool EnableFiltering { get; set; }

        /// <summary>A user's check also sets the node's children, and its parents follow them.</summary>
        public bool AllowRecursiveNodeChecking { get; set; }
    }
}
