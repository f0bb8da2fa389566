/*
 * Shows the Windows Forms font dialog, owned by a given native window and starting from the
 * current font. It returns the chosen font in device-independent units, or null when the user does
 * not confirm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using iLogic;

namespace Autodesk.iLogic.RuleEditor
{
    class FontSelector
    {
        private readonly IntPtr _parentWindow;

        internal FontSelector(IntPtr parentWindow)
        {
            _parentWindow = parentWindow;
        }

        internal FontFamilyAndSize SelectFont(FontFamilyAndSize initialFont)
        {
            var initialDrawingFont = initialFont.AsDrawingFont();
            var fontDialog = new FontDialog
            {
                AllowScriptChange = false,
                FontMustExist = true,
                AllowVerticalFonts = false,
                Font = initialDrawingFont,
            };
            // Any result other than OK, such as Cancel, yields null, which callers read as "font
            // unchanged".
            if (fontDialog.ShowDialog(new HwndWrapper(_parentWindow)) == DialogResult.OK)
            {
                return new FontFamilyAndSize(fontDialog.Font);
            }
            return null;
        }
    }
}
