/*
 * Tree view that draws selected and hot-tracked nodes with ThemeState colours. ApplyTheme copies
 * the browser colours, turns on hot tracking and owner-drawn text, and hooks myTreeView_DrawNode.
 * Because the colours are copied at the moment it is called, it must run after ThemeState.Update.
 * The draw handler paints selected and hovered node text itself and leaves every other node to
 * default drawing.
 */
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.CommonUI.UI;

namespace Autodesk.iLogic.CommonUI.UI
{
	public class ThemeTreeView : TreeView
	{        

        public void ApplyTheme()
        {
            this.BackColor = ThemeState.BrowserBackgroundColor;
            this.ForeColor = ThemeState.BrowserTextColor;
            HotTracking = true;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += myTreeView_DrawNode;
        }

        public void UpdateFont()
        {
            // Nothing changes while the shared font is null. BeginUpdate and EndUpdate hold off
            // repainting while the font is swapped.
            if (CommonFormProperties.CommonWindowFont != null)
            {
                this.BeginUpdate();
                Font = CommonFormProperties.CommonWindowFont;
                this.EndUpdate();
            }
        }

        void myTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
                          
            // When a node is both selected and hot, this check comes first, so the selected
            // styling wins.
            if ((e.State & (System.Windows.Forms.TreeNodeStates.Selected)) != 0)
            {
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(ThemeState.SelectColor);
                e.Graphics.FillRectangle(brush, e.Node.Bounds);

                System.Drawing.Font font = GetFont(e.Node);

                // Light themes draw white text on the selection colour; dark themes keep the
                // browser text colour.
                var textColor = ThemeState.IsDarkTheme ? ThemeState.BrowserTextColor : System.Drawing.Color.White;

                var bounds = e.Node.Bounds;
                // The text is shifted one pixel left to line up with where default drawing puts
                // it.
                bounds.X -= 1;
                TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, textColor, TextFormatFlags.Default);

            }
            else if ((e.State & System.Windows.Forms.TreeNodeStates.Hot) != 0) 
            {
                // Fills with the control's own BackColor, which ApplyTheme sets to the browser
                // background.
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(BackColor);
                e.Graphics.FillRectangle(brush, e.Node.Bounds);

                System.Drawing.Font font = GetFont(e.Node);

                var bounds = e.Node.Bounds;
                bounds.X -= 1;
                TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, ThemeState.BrowserTextColor, TextFormatFlags.Default);

                using (var pen = new System.Drawing.Pen(ThemeState.SelectColor))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    var rect = e.Node.Bounds;
                    // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps
                    // the outline inside the node bounds.
                    rect.Size = new System.Drawing.Size(rect.Width - 1, rect.Height - 1);
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private System.Drawing.Font GetFont(TreeNode node)
        {
            // A node's own font takes precedence, and the tree's font is used otherwise.
            if (node.NodeFont != null)
                return node.NodeFont;
            else
                return node.TreeView.Font;
        }
    }
}
