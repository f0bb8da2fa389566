// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a change of a document: operations on the snapshot it was created on, applied from the last offset back so that each range keeps its place.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Collections.Generic;
    using System.Linq;
    using ActiproSoftware.Text;

    public class TextChange : ITextChange
    {
        private readonly EditorDocument m_document;
        private readonly string m_text;
        private readonly List<KeyValuePair<TextRange, string>> m_operations = new List<KeyValuePair<TextRange, string>>();

        internal TextChange(EditorDocument document, TextChangeType type, TextChangeOptions options)
        {
            m_document = document;
            m_text = document.CurrentSnapshot.Text;
            Type = type;
            Options = options ?? new TextChangeOptions();
        }

        public TextChangeType Type { get; }

        public TextChangeOptions Options { get; }

        public void InsertText(int offset, string text) => ReplaceText(new TextRange(offset, offset), text);

        public void DeleteText(TextRange range) => ReplaceText(range, string.Empty);

        public void ReplaceText(TextRange range, string text) =>
            m_operations.Add(new KeyValuePair<TextRange, string>(range, text));

        public void Apply()
        {
            string text = m_text;
            foreach (var operation in m_operations.OrderByDescending(o => o.Key.StartOffset))
            {
                text = text.Remove(operation.Key.StartOffset, operation.Key.Length).Insert(operation.Key.StartOffset, operation.Value);
            }
            m_document.Replace(text, Type, true, this);
        }
    }
}
