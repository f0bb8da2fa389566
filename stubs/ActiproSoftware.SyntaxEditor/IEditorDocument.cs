// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the document that an editor shows.
namespace ActiproSoftware.Text
{
    using ActiproSoftware.Text.Parsing;
    using ActiproSoftware.Text.Undo;

    public interface IEditorDocument
    {
        ITextSnapshot CurrentSnapshot { get; }

        ISyntaxLanguage Language { get; set; }

        IParseData ParseData { get; }

        IUndoHistory UndoHistory { get; }

        string FileName { get; }

        bool IsModified { get; set; }

        void SetText(string text);

        void LoadFile(string path);

        void SaveFile(string path, LineTerminator lineTerminator);
    }
}
