// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): runs an operation on the nodes of a tree list.
namespace DevExpress.XtraTreeList.Nodes
{
    using DevExpress.XtraTreeList.Nodes.Operations;

    public class TreeListNodesIterator
    {
        private readonly TreeList m_tree;

        internal TreeListNodesIterator(TreeList tree)
        {
            m_tree = tree;
        }

        public void DoOperation(TreeListOperation operation) => Visit(m_tree.Nodes, operation);

        private static bool Visit(TreeListNodes nodes, TreeListOperation operation)
        {
            foreach (TreeListNode node in nodes)
            {
                if (!operation.CanContinueIteration(node))
                {
                    return false;
                }
                operation.Execute(node);
                if (operation.NeedsVisitChildren(node) && !Visit(node.Nodes, operation))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
