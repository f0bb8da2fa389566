/*
 * Intercepts key presses in the syntax editor view to run clipboard, save, find, close and comment
 * commands. Each command it runs marks its key handled, so the editor's own binding does not also
 * run. The find-mode flag is static, so every handler instance shares it and it persists between
 * keystrokes.
 */
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

namespace Autodesk.iLogic.RuleEditor
{
    class ControlKeyHandler : IEditorViewKeyInputEventSink
    {
        /// <summary>
        /// Set by Ctrl+Shift+F and cleared by plain Ctrl+F; while it is set, F3 goes to the
        /// control's find-next instead of to the editor.
        /// </summary>
        internal static bool InOldFindMode { get; set; }

        #region IEditorViewKeyInputEventSink Members

        public void NotifyKeyDown(IEditorView view, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.A:
                    // Combinations that include Alt are ignored, so Ctrl+Alt keystrokes reach the
                    // editor; Windows also reports AltGr characters as Ctrl+Alt. The key is marked
                    // handled even when no control is attached.
                    if (IsControlKey() && !IsAltKey())
                    {
                        SyntaxEditorControl?.SelectAll();
                        e.Handled = true;
                    }
                    break;
                // Ctrl+Insert falls through to the Ctrl+C branch and copies.
                case Key.Insert:
                case Key.C:
                    if (IsControlKey() && !IsAltKey())
                    {
                        SyntaxEditorControl?.Copy();
                        e.Handled = true;
                    }
                    break;
                case Key.S:
                    if (IsControlKey() && !IsAltKey())
                    {
                        SyntaxEditorControl?.RaiseSaveDocumentEvent();
                        e.Handled = true;
                    }
                    break;
                case Key.V:
                    if (IsControlKey() && !IsAltKey())
                    {
                        SyntaxEditorControl?.Paste();
                        e.Handled = true;
                    }
                    break;
                case Key.X:
                    if (IsControlKey() && !IsAltKey())
                    {
                        SyntaxEditorControl?.Cut();
                        e.Handled = true;
                    }
                    break;
                case Key.F:
                    if (IsControlKey() && IsShiftKey() && !IsAltKey())
                    {
                        InOldFindMode = true;
                        SyntaxEditorControl?.OnFindCommand(e);
                        e.Handled = true;
                    }
                    else if (IsControlKey() && !IsAltKey())
                    {
                        InOldFindMode = false;
                    }
                    break;
                case Key.F3:
                    if (InOldFindMode)
                    {
                        SyntaxEditorControl?.OnFindNextCommand(e);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    // Escape closes the rule editor whatever modifiers are held.
                    SyntaxEditorControl?.RaiseCloseRuleEditEvent();
                    e.Handled = true;
                    break;
                case Key.T:
                    if (IsControlKey() && !IsAltKey())
                    {
                        // Comment and uncomment work only on the concrete EditorView; with any
                        // other view type nothing happens, but the key is still consumed.
                        var editView = view as EditorView;
                        editView?.CommentLines();
                        e.Handled = true;
                    }
                    break;
                case Key.U:
                    if (IsControlKey() && !IsAltKey())
                    {
                        var uncommentView = view as EditorView;
                        uncommentView?.UncommentLines();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Target of most commands; it must be set from outside before keys arrive, or those
        /// shortcuts are swallowed without effect.
        /// </summary>
        internal global::iLogic.Controls.SyntaxEditorControlWpf SyntaxEditorControl { get; set; }


        /// <summary>
        /// Reads the current global modifier state rather than the event's own. Because it tests a
        /// flag, extra modifiers held along with Control still count.
        /// </summary>
        private static bool IsControlKey()
        {
            return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }

        private static bool IsAltKey()
        {
            return (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
        }

        private static bool IsShiftKey()
        {
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        public void NotifyKeyUp(IEditorView view, KeyEventArgs e)
        {
            // nothing to do here
        }

        #endregion
    }
}
