// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a document: its text (a new snapshot at each change), file, language and parse data, undo, the compiler's header and footer around it, outlining and indicators.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using System.IO;
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Text.Parsing;
    using ActiproSoftware.Text.Parsing.Implementation;
    using ActiproSoftware.Text.Undo;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Indicators;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

    public class EditorDocument : IEditorDocument
    {
        private TextSnapshot m_snapshot = new TextSnapshot(string.Empty);
        private readonly UndoHistory m_undo;
        private ISyntaxLanguage m_language;
        private IParseData m_parseData;
        private bool m_modified;

        public EditorDocument()
        {
            m_undo = new UndoHistory((text, type) => Replace(text, type, false, null));
            OutliningManager = new OutliningManager(this);
        }

        public ITextSnapshot CurrentSnapshot => m_snapshot;

        public ISyntaxLanguage Language
        {
            get => m_language;
            set
            {
                m_language = value;
                m_parseData = null;
            }
        }

        // What the language's parser gives for the current text, through the ambient dispatcher when there is one.
        public IParseData ParseData
        {
            get
            {
                // Here the language itself must implement IParser, and the parse runs lazily on
                // the first read after a change. In Actipro the parser is a service registered on
                // the language, and parsing is requested when the text changes.
                if (m_parseData == null && m_language is IParser parser)
                {
                    IParseRequestDispatcher dispatcher = AmbientParseRequestDispatcherProvider.Dispatcher;
                    m_parseData = dispatcher != null ? dispatcher.Parse(parser, m_snapshot, FileName) : parser.Parse(m_snapshot);
                }
                return m_parseData;
            }
        }

        public IUndoHistory UndoHistory => m_undo;

        public string FileName { get; private set; }

        public bool IsModified
        {
            get => m_modified;
            set
            {
                if (m_modified == value)
                {
                    return;
                }
                m_modified = value;
                IsModifiedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // The first line's number; the lines above come from elsewhere (a header).
        public int LineNumberOrigin { get; set; } = 1;

        public string HeaderText { get; private set; } = string.Empty;

        public string FooterText { get; private set; } = string.Empty;

        public IOutliningManager OutliningManager { get; }

        public IndicatorManager IndicatorManager { get; } = new IndicatorManager();

        public event EventHandler<EditorSnapshotChangedEventArgs> TextChanged;

        public event EventHandler IsModifiedChanged;

        public void SetText(string text) => SetText(TextChangeTypes.ReplaceAll, text);

        public void SetText(TextChangeType type, string text) => Replace(text, type, true, null);

        public void AppendText(TextChangeType type, string text) => Replace(m_snapshot.Text + text, type, true, null);

        public void LoadFile(string path)
        {
            FileName = path;
            Replace(File.ReadAllText(path), TextChangeTypes.ReplaceAll, false, null);
            m_undo.Clear();
            IsModified = false;
        }

        public void SaveFile(string path, LineTerminator lineTerminator)
        {
            string newline = lineTerminator == LineTerminator.CarriageReturnNewline ? "\r\n" : "\n";
            File.WriteAllText(path, string.Join(newline, System.Linq.Enumerable.Select(m_snapshot.Lines, line => line.Text)));
            FileName = path;
            IsModified = false;
        }

        public ITextChange CreateTextChange(TextChangeType type, TextChangeOptions options) => new TextChange(this, type, options);

        // The text that the compiler sees before and after the document's own.
        public void SetHeaderAndFooterText(string headerText, string footerText)
        {
            HeaderText = headerText ?? string.Empty;
            FooterText = footerText ?? string.Empty;
            m_parseData = null;
        }

        internal void Replace(string text, TextChangeType type, bool undoable, ITextChange change)
        {
            TextSnapshot old = m_snapshot;
            if (old.Text == text && type != TextChangeTypes.ReplaceAll)
            {
                return;
            }
            m_snapshot = new TextSnapshot(text);
            m_parseData = null;
            if (undoable)
            {
                m_undo.Record(old.Text, text);
            }
            IsModified = true;
            TextChanged?.Invoke(this, new EditorSnapshotChangedEventArgs(old, m_snapshot, change ?? new TextChange(this, type, null)));
        }
    }
}
