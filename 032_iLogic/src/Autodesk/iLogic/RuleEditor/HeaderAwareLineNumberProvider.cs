/*
 * Hides the line number of a trailing blank line when the horizontal scroll bar is hidden; every
 * other line keeps the default numbering.
 */
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace Autodesk.iLogic.RuleEditor
{
    internal class HeaderAwareLineNumberProvider : DefaultTextViewLineNumberProvider
    {
        public override string GetLineNumberText(ITextViewLine viewLine)
        {
            // All three conditions must hold; a last line containing any non-whitespace text is
            // still numbered.
            if (viewLine.IsLastLine &&
                viewLine.IsPureWhitespace &&
                viewLine.View.SyntaxEditor.HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden)
            {
                return string.Empty;
            }
            return base.GetLineNumberText(viewLine);
        }
    }
}
