// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): where a view is scrolled to: its first visible line.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    public class TextViewScrollState
    {
        public TextViewScrollState(int firstVisibleLine)
        {
            FirstVisibleLine = firstVisibleLine;
        }

        public int FirstVisibleLine { get; }
    }
}
