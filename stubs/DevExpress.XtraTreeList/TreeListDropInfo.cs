// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): whether a dragged column may be dropped where it is.
namespace DevExpress.XtraTreeList
{
    public class TreeListDropInfo
    {
        public bool Valid { get; set; }
    }
}
