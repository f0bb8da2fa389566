// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what the user may change in the tree list's layout (sorting and resizing by the headers).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsCustomization
    {
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }
}
