// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a block that can be collapsed, with the blocks inside it.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    using System.Collections.Generic;

    public interface IOutliningNode : IEnumerable<IOutliningNode>
    {
        int StartLine { get; }

        int EndLine { get; }

        bool IsCollapsed { get; set; }
    }
}
