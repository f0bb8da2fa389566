using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;
using interop.UIAutomationCore;

namespace Autodesk.DevExpressUiaSupport
{
    public partial class TreeControlAccessible
    {
        /// <summary>
        /// The accessible of each node, by its path id (TreeNodeAccessible.GetNodeId).
        /// </summary>
        private Dictionary<string, TreeNodeAccessible> _nodeIdAccesisbleDic;

        /// <summary>
        /// The tree behaves like the host's browser (ITreeControl.LikeBrowserTree): the user's
        /// selections are reported instead of left clicks.
        /// </summary>
        private bool _isLikeBrowserTree;

        /// <summary>
        /// The selected nodes when the selection last changed.
        /// </summary>
        private List<TreeListNode> _selection = new List<TreeListNode>();
    }

    public partial class TreeNodeAccessible
    {
        /// <summary>
        /// The node's expansion as last reported: on is expanded.
        /// </summary>
        public ToggleState ToggleState { get; set; }
    }
}
