// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the kinds of text change.
namespace ActiproSoftware.Text
{
    public static class TextChangeTypes
    {
        public static readonly TextChangeType Typing = new TextChangeType("Typing");
        public static readonly TextChangeType Delete = new TextChangeType("Delete");
        public static readonly TextChangeType Backspace = new TextChangeType("Backspace");
        public static readonly TextChangeType Paste = new TextChangeType("Paste");
        public static readonly TextChangeType Cut = new TextChangeType("Cut");
        public static readonly TextChangeType ReplaceAll = new TextChangeType("ReplaceAll");
        public static readonly TextChangeType AutoCorrect = new TextChangeType("AutoCorrect");
        public static readonly TextChangeType AutoFormat = new TextChangeType("AutoFormat");
        public static readonly TextChangeType HeaderAndFooterChange = new TextChangeType("HeaderAndFooterChange");
        public static readonly TextChangeType MoveSelectedLinesUp = new TextChangeType("MoveSelectedLinesUp");
        public static readonly TextChangeType CommentLines = new TextChangeType("CommentLines");
        public static readonly TextChangeType UncommentLines = new TextChangeType("UncommentLines");
        public static readonly TextChangeType Indent = new TextChangeType("Indent");
        public static readonly TextChangeType Outdent = new TextChangeType("Outdent");
        public static readonly TextChangeType Undo = new TextChangeType("Undo");
        public static readonly TextChangeType Redo = new TextChangeType("Redo");
    }
}
