// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's bands; the stand-in shows none.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Columns;

    public partial class TreeList
    {
        public TreeListBandCollection Bands { get; } = new TreeListBandCollection();
    }
}
