// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node's images being drawn: a handler may draw behind them and then
// have them drawn (DefaultDraw).
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraTreeList.Nodes;

    public class CustomDrawNodeImagesEventArgs : EventArgs
    {
        private readonly ImageList m_images;

        public CustomDrawNodeImagesEventArgs(TreeListNode node, GraphicsCache cache, Rectangle selectRect, Rectangle stateRect, ImageList images)
        {
            Node = node;
            Cache = cache;
            SelectRect = selectRect;
            StateRect = stateRect;
            m_images = images;
        }

        public TreeListNode Node { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle SelectRect { get; }
        public Rectangle StateRect { get; }
        public bool Handled { get; set; }

        /// <summary>Draws the node's select image.</summary>
        public void DefaultDraw()
        {
            int index = Node.ImageIndex;
            if (m_images != null && index >= 0 && index < m_images.Images.Count)
            {
                m_images.Draw(Cache.Graphics, SelectRect.Location, index);
            }
            Handled = true;
        }
    }
}
