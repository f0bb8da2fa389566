using Autodesk.iLogic.CommonUI.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// Raises Scroll whenever the index of the top visible node changes.
    /// </summary>
    public class TreeListWithScroll : CommonTreeList
    {
        /// <summary>
        /// Bounds of a tree node. Keep tracking for <see cref="DevExpress.XtraTreeList.Nodes.TreeListNode"/>.
        /// </summary>
        private const int ItemHeight = 16;

        public event ScrollEventHandler Scroll;

        public TreeListNode TopNode => TopVisibleNode;

        /// <summary>
        /// Assumes fixed 16-pixel rows and uses integer division, with the full control Height
        /// included. For example, a height of 200 gives 12 rows, and the padded capacity gives 20.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        /// <summary>
        /// Total nodes are visible in current viewable area. Not including padded nodes which are rendered but hidden.
        /// </summary>
        public int VisibleNodeCapacity => Height / ItemHeight;
        /// <summary>
        /// Total nodes are visible in current viewable area. Including padded nodes.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public int PaddedVisibleNodeCapacity => VisibleNodeCapacity + 2 * 4;

        public TreeListWithScroll()
            : base()
        {
            TopVisibleNodeIndexChanged += OnTopVisibleNodeIndexChanged;
        }

        private void OnTopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            // Tracking is always false here, and Top is null when the list has no nodes.
            Scroll?.Invoke(this, new ScrollEventArgs(TopNode, false));
        }

		public class ScrollEventArgs
        {
            public ScrollEventArgs(TreeListNode top, bool tracking)
            {
                Top = top;
                Tracking = tracking;
            }

            public TreeListNode Top { get; }
            public bool Tracking { get; }
        }

        public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);
    }
}
