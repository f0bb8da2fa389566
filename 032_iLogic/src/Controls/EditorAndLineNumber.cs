/*
 * Pairs a syntax editor with a line number inside it.
 */
namespace iLogic.Controls
{
    internal class EditorAndLineNumber
    {
        public ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor Editor { get; set; }
        public int LineNumber { get; set; }
    }
}
