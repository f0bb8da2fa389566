// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): an operation run on every node of a tree list, top down, while it wants to go on.
namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);

        public virtual bool CanContinueIteration(TreeListNode node) => true;

        /// <summary>Whether the iteration goes on into the node's children.</summary>
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
    }
}
