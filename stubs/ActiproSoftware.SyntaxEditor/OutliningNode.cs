// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): an outlined block of lines.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    using System.Collections;
    using System.Collections.Generic;

    internal class OutliningNode : IOutliningNode
    {
        internal OutliningNode(int startLine)
        {
            StartLine = startLine;
            EndLine = startLine;
        }

        public int StartLine { get; }

        public int EndLine { get; internal set; }

        public bool IsCollapsed { get; set; }

        internal List<OutliningNode> Children { get; } = new List<OutliningNode>();

        public IEnumerator<IOutliningNode> GetEnumerator() => Children.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
