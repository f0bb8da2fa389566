// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): automatic outlining of VB blocks (Class, Module, Sub, Function, Property... to their End line), found again when the text changes; collapsed blocks stay so by their first line.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using ActiproSoftware.Text;

    internal class OutliningManager : IOutliningManager
    {
        private static readonly Regex s_start = new Regex(@"^\s*((public|private|friend|protected|shared|overrides|overridable|overloads|partial|mustinherit|notinheritable|static)\s+)*(?<kind>class|module|structure|interface|namespace|enum|sub|function|property)\s", RegexOptions.IgnoreCase);
        private static readonly Regex s_end = new Regex(@"^\s*end\s+(?<kind>class|module|structure|interface|namespace|enum|sub|function|property)\b", RegexOptions.IgnoreCase);
        private readonly EditorDocument m_document;
        private ITextSnapshot m_outlined;
        private OutliningNode m_root = new OutliningNode(0);

        internal OutliningManager(EditorDocument document)
        {
            m_document = document;
        }

        public OutliningMode ActiveMode { get; set; }

        public IOutliningNode RootNode
        {
            get
            {
                if (ActiveMode != OutliningMode.Automatic)
                {
                    return new OutliningNode(0);
                }
                if (m_outlined != m_document.CurrentSnapshot)
                {
                    m_outlined = m_document.CurrentSnapshot;
                    m_root = Outline(m_outlined, Collapsed(m_root));
                }
                return m_root;
            }
        }

        private static HashSet<int> Collapsed(OutliningNode node) =>
            new HashSet<int>(node.Children.SelectMany(child => Collapsed(child).Concat(child.IsCollapsed ? new[] { child.StartLine } : new int[0])));

        private static OutliningNode Outline(ITextSnapshot snapshot, HashSet<int> collapsed)
        {
            var root = new OutliningNode(0) { EndLine = snapshot.Lines.Count - 1 };
            var open = new Stack<KeyValuePair<string, OutliningNode>>();
            open.Push(new KeyValuePair<string, OutliningNode>(string.Empty, root));
            foreach (ITextSnapshotLine line in snapshot.Lines)
            {
                Match end = s_end.Match(line.Text);
                Match start = s_start.Match(line.Text);
                if (end.Success && open.Count > 1 && string.Equals(open.Peek().Key, end.Groups["kind"].Value, System.StringComparison.OrdinalIgnoreCase))
                {
                    open.Pop().Value.EndLine = line.Index;
                }
                else if (start.Success && !line.Text.TrimStart().StartsWith("'"))
                {
                    var node = new OutliningNode(line.Index) { IsCollapsed = collapsed.Contains(line.Index) };
                    open.Peek().Value.Children.Add(node);
                    open.Push(new KeyValuePair<string, OutliningNode>(start.Groups["kind"].Value, node));
                }
            }
            return root;
        }
    }
}
