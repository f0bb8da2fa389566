// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): numbers a view's lines from the document's first line number.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation
{
    using System.Globalization;

    public class DefaultTextViewLineNumberProvider : ITextViewLineNumberProvider
    {
        public virtual string GetLineNumberText(ITextViewLine viewLine) =>
            (viewLine.SnapshotLine.Index + viewLine.View.SyntaxEditor.Document.LineNumberOrigin).ToString(CultureInfo.CurrentCulture);
    }
}
