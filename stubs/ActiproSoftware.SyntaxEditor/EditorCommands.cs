// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the editor's commands: formatting (trailing blanks off the lines) and outlining.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using System.Linq;
    using ActiproSoftware.Text;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

    public static class EditorCommands
    {
        /// <summary>
        /// Formatting here only strips trailing blanks from each line. Actipro's command formats
        /// through the language's text formatter instead.
        /// </summary>
        public static EditActionBase FormatDocument { get; } = new EditAction(editor =>
        {
            editor.ActiveView.Selection.SelectAll();
            ((EditorView)editor.ActiveView).ChangeLines(TextChangeTypes.AutoFormat, line => line.TrimEnd());
        }, editable: true);

        public static EditActionBase FormatSelection { get; } = new EditAction(editor =>
            ((EditorView)editor.ActiveView).ChangeLines(TextChangeTypes.AutoFormat, line => line.TrimEnd()), editable: true);

        public static EditActionBase StartAutomaticOutlining { get; } = new EditAction(editor => editor.Document.OutliningManager.ActiveMode = OutliningMode.Automatic);

        public static EditActionBase StopOutlining { get; } = new EditAction(editor => editor.Document.OutliningManager.ActiveMode = OutliningMode.None);

        public static EditActionBase CollapseToDefinitions { get; } = new EditAction(editor => SetAll(editor.Document.OutliningManager.RootNode, true));

        public static EditActionBase ToggleAllOutliningExpansion { get; } = new EditAction(editor =>
        {
            IOutliningNode root = editor.Document.OutliningManager.RootNode;
            SetAll(root, root.Any(node => !node.IsCollapsed));
        });

        public static EditActionBase ToggleOutliningExpansion { get; } = new EditAction(editor =>
        {
            IOutliningNode node = Innermost(editor.Document.OutliningManager.RootNode, editor.ActiveView.Selection.CaretPosition.Line);
            if (node != null)
            {
                node.IsCollapsed = !node.IsCollapsed;
            }
        });

        private static void SetAll(IOutliningNode node, bool collapsed)
        {
            foreach (IOutliningNode child in node)
            {
                child.IsCollapsed = collapsed;
                SetAll(child, collapsed);
            }
        }

        private static IOutliningNode Innermost(IOutliningNode node, int line)
        {
            IOutliningNode inner = node.FirstOrDefault(child => child.StartLine <= line && line <= child.EndLine);
            return inner == null ? null : Innermost(inner, line) ?? inner;
        }

        private class EditAction : EditActionBase
        {
            private readonly Action<SyntaxEditor> m_execute;
            private readonly bool m_editable;

            internal EditAction(Action<SyntaxEditor> execute, bool editable = false)
            {
                m_execute = execute;
                m_editable = editable;
            }

            public override bool CanExecute(object parameter, SyntaxEditor syntaxEditor) =>
                base.CanExecute(parameter, syntaxEditor) && !(m_editable && syntaxEditor.IsDocumentReadOnly);

            public override void Execute(object parameter, SyntaxEditor syntaxEditor) => m_execute(syntaxEditor);
        }
    }
}
