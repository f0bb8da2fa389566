// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a change of a document's text, made of operations on the snapshot it was created on.
namespace ActiproSoftware.Text
{
    public interface ITextChange
    {
        TextChangeType Type { get; }

        TextChangeOptions Options { get; }

        void InsertText(int offset, string text);

        void DeleteText(TextRange range);

        void ReplaceText(TextRange range, string text);

        void Apply();
    }
}
