// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): asks a data item for its children.
namespace DevExpress.XtraTreeList
{
    using System.Collections;

    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object node)
        {
            Node = node;
        }

        public object Node { get; }
        public IList Children { get; set; }
    }
}
