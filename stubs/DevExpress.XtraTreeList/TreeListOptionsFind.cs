// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the find panel's options.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; }
    }
}
