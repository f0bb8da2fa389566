/*
 * Draws an underline in the theme's select colour on a DevExpress text editor while it is being
 * edited, from its own Paint handler.
 */
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
    public class CommonTextEdit : TextEdit
    {
        public CommonTextEdit()
            : base()
        {
            Paint += new PaintEventHandler(commonTextEdit_Paint);
        }

        private void commonTextEdit_Paint(object sender, PaintEventArgs e)
        {
            if(IsEditorActive)
            {
                Brush brush = new SolidBrush(ThemeState.SelectColor);
                Rectangle rect = e.ClipRectangle;
                // The strip starts one pixel above the bottom edge of the clip rectangle.
                e.Graphics.FillRectangle(brush, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom);
            } 
        }
    }
}
