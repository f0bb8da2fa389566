// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the bands (groups of columns under one header) of a tree list; the stand-in
// shows none.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListBandCollection
    {
        public int VisibleCount => 0;
    }
}
