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
        public bool ShowToolTips { get; set; } = true;
        public bool ResizeNodes { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool AutoNodeHeight { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool SmartMouseHover { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool ShowEditorOnMouseUp { get; set; }

        /// <summary>The options take effect as they are set here: nothing to hold back.</summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        /// <summary>A user's check also sets the node's children, and its parents follow them.</summary>
        public bool AllowRecursiveNodeChecking { get; set; }
    }
}
