using System.Drawing;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// Check marks of the source resource tree: checking a node checks or clears everything below it, a parent is
    /// checked while any node below it is, and shown grayed (its text) while only some are. The wizard's buttons
    /// follow. The state image list is not needed for that.
    /// </summary>
    public class TreeViewUtil
    {
        private readonly TreeView Tree;
        private readonly DRTransferWizard Wizard;
        private bool Updating;

        public TreeViewUtil(TreeView tree, ImageList stateImages, DRTransferWizard wizard)
        {
            Tree = tree;
            Wizard = wizard;
            Tree.CheckBoxes = true;
            Tree.AfterCheck += Tree_AfterCheck;
        }

        /// <summary>
        /// Sets every parent below and including Root from its children.
        /// </summary>
        public void Initialize(TreeNode Root)
        {
            Updating = true;
            UpdateFromChildren(Root);
            Updating = false;
        }

        /// <summary>
        /// True when any resource (a node holding a definition) below Node is checked.
        /// </summary>
        public bool CheckedAnyNode(TreeNode Node)
        {
            foreach (TreeNode child in Node.Nodes)
            {
                if ((child.Checked && child.Tag != null) || CheckedAnyNode(child))
                {
                    return true;
                }
            }
            return false;
        }

        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (Updating)
            {
                return;
            }
            Updating = true;
            SetChildren(e.Node, e.Node.Checked);
            for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
            {
                UpdateOne(parent);
            }
            UpdateGrayed(e.Node);
            Updating = false;
            Wizard.UpdateControls();
        }

        private void SetChildren(TreeNode Node, bool Checked)
        {
            foreach (TreeNode child in Node.Nodes)
            {
                child.Checked = Checked;
                SetChildren(child, Checked);
            }
        }

        private void UpdateFromChildren(TreeNode Node)
        {
            foreach (TreeNode child in Node.Nodes)
            {
                UpdateFromChildren(child);
            }
            UpdateOne(Node);
        }

        private void UpdateOne(TreeNode Node)
        {
            if (Node.Nodes.Count == 0)
            {
                UpdateGrayed(Node);
                return;
            }
            int numChecked = 0;
            foreach (TreeNode child in Node.Nodes)
            {
                if (child.Checked)
                {
                    numChecked++;
                }
            }
            Node.Checked = numChecked > 0;
            UpdateGrayed(Node);
        }

        private void UpdateGrayed(TreeNode Node)
        {
            bool partly = false;
            foreach (TreeNode child in Node.Nodes)
            {
                partly |= child.Checked != Node.Checked || child.ForeColor == SystemColors.GrayText;
            }
            Node.ForeColor = partly ? SystemColors.GrayText : Color.Empty;
        }
    }
}
