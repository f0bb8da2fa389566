// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a cell being drawn: its background is drawn, a handler may draw over it;
// unless Handled, the text is drawn after.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Drawing;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance, GraphicsCache cache, Rectangle bounds, string cellText)
        {
            Node = node;
            Column = column;
            Appearance = appearance;
            Cache = cache;
            Bounds = bounds;
            CellText = cellText;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
}
