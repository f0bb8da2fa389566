// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): gives the number shown beside a line.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public interface ITextViewLineNumberProvider
    {
        string GetLineNumberText(ITextViewLine viewLine);
    }
}
