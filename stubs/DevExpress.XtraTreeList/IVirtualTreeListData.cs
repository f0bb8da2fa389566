// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a data item that a tree list shows in virtual mode: its children and cell values.
namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }
    }
}
