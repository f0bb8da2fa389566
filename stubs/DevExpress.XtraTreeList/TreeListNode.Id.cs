// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node's id, unique in its tree list (given the first time it is asked, in
// the tree list's order).
namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        private int m_id = -1;

        public int Id
        {
            get
            {
                if (m_id < 0 && TreeList != null)
                {
                    m_id = TreeList.NewNodeId();
                }
                return m_id;
            }
        }
    }
}
