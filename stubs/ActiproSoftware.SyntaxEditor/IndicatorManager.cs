// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the marks on a document's lines, such as the current statement.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Indicators
{
    using System.Collections.Generic;
    using ActiproSoftware.Text;

    public class IndicatorManager
    {
        public ICollection<TextRange> CurrentStatement { get; } = new List<TextRange>();
    }
}
