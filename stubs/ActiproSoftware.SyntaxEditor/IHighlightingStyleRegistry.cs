// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the styles of classification types.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting
{
    using System.Collections.Generic;
    using ActiproSoftware.Text;

    public interface IHighlightingStyleRegistry
    {
        string Description { get; set; }

        IEnumerable<IClassificationType> ClassificationTypes { get; }

        IHighlightingStyle this[IClassificationType classificationType] { get; }

        void Register(IClassificationType classificationType, IHighlightingStyle style);

        void Register(IClassificationType classificationType, IHighlightingStyle style, bool overwriteExisting);
    }
}
