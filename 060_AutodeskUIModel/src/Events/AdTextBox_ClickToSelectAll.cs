/*
 * Extends AdTextBox so that a click into the box selects all of its text, while drags, key presses
 * and double-clicks keep their usual selection. A two-state flag is armed when the box gains
 * keyboard focus or is pressed while unfocused, and OnMouseUp turns an armed flag into SelectAll
 * and then clears it. Moving with a button held, or pressing any key, clears the flag first. A
 * triple-click re-arms it, and a double-click selects the space-delimited word at the caret.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.UIModel.Events
{
    /// <summary>
    /// TextBox that selects itself on first click
    /// </summary>
    public class AdTextBox_ClickToSelectAll : AdTextBox
    {
        private enum MOUSEBEHAVIOR
        {
            DEFAULT,
            SELECT_ALL,
        }
        #region Member variables
        private MOUSEBEHAVIOR m_mouseBehavior = MOUSEBEHAVIOR.DEFAULT;
        private Point m_mouseDownPosition = new Point();
        #endregion
        #region Properties
        public bool EnableSelectAllClick { get; set; } = true;
        #endregion
        #region Overrides
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            ContextMenu contextMenu = e.OldFocus as ContextMenu;
            // Focus that returns from this box's own context menu does not arm select-all, so the
            // selection made before the menu opened is kept.
            bool isWaitingFromContextMenu = contextMenu != null && contextMenu.PlacementTarget == this;

            // if control is not focused and is not waiting instruction from its own context menu
            if (this.EnableSelectAllClick && !isWaitingFromContextMenu)
            {
                m_mouseBehavior = MOUSEBEHAVIOR.SELECT_ALL;
            }
            // Recorded so that a later move with a button held can tell a drag from a plain click.
            m_mouseDownPosition = Mouse.GetPosition(this);
        }

        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Keyboard.FocusedElement == this)
            {
                if (m_mouseBehavior == MOUSEBEHAVIOR.SELECT_ALL)
                {
                    //release mouse selection to keep all text (pass 0,0 to select() )
                    Select(0, 0);
                }
                // select all the text if triple-click
                else if (e.ClickCount >= 3)
                {
                    m_mouseBehavior = MOUSEBEHAVIOR.SELECT_ALL;
                }
            }
            else if (this.EnableSelectAllClick)
            {
                // When enabled, a press on an unfocused box arms select-all, even if focus is arriving in
                // a way that skips OnGotKeyboardFocus.
                m_mouseBehavior = MOUSEBEHAVIOR.SELECT_ALL;
                Select(0, 0);
            }
            m_mouseDownPosition = e.GetPosition(this);
            base.OnPreviewMouseDown(e);
        }

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // Only an armed flag selects all; clearing it lets later clicks in the focused box
            // place the caret normally.
            if (m_mouseBehavior == MOUSEBEHAVIOR.SELECT_ALL)
            {
                SelectAll();
                m_mouseBehavior = MOUSEBEHAVIOR.DEFAULT;
            }
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed ||
                e.RightButton == MouseButtonState.Pressed ||
                e.MiddleButton == MouseButtonState.Pressed)
            {
                // Any movement while a button is pressed counts as a drag: a press at (10,5)
                // followed by a move to (11,5) clears the flag and keeps the drag selection.
                if (e.GetPosition(this) != m_mouseDownPosition)
                {
                    m_mouseBehavior = MOUSEBEHAVIOR.DEFAULT;
                }
            }
            base.OnMouseMove(e);
        }

        // Gets called when the textbox decides to ingest the text and convert it to something else (textchangedevent)
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // textbox text changing resets the selection
            m_mouseBehavior = MOUSEBEHAVIOR.DEFAULT;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Example with text "ab cd": caret at 4 gives start 3 and end 5, selecting "cd"; caret
            // at 1 gives start 0 and end 3, selecting "ab " with its trailing space.
            string txt = this.Text;
            int offset = this.SelectionStart;
            if (offset >= txt.Length)
                return;

            List<char> chars = txt.ToList();
            // Searches back for the last non-space at or before the character left of the caret,
            // then for the space before it; -1 plus one gives 0 when the word begins the text.
            int selStart = offset - 1;
            if (selStart != -1)
                selStart = chars.FindLastIndex(selStart, a => { return a != ' '; });

            if (selStart != -1)
                selStart = chars.FindLastIndex(selStart, a => { return a == ' '; });

            selStart += 1;

            // Searches forward for the next space, then past that run of spaces; if there is no
            // space, or nothing follows the spaces, the end falls at the text length.
            int selEnd = offset == 0 ? 0 : offset - 1;
            if (selEnd != -1)
                selEnd = chars.FindIndex(selEnd, a => { return a == ' '; });

            if (selEnd != -1)
                selEnd = chars.FindIndex(selEnd, a => { return a != ' '; });

            if (selEnd == -1)
                selEnd = txt.Length;

            Select(selStart, selEnd - selStart);
            e.Handled = true;
        }
        #endregion
    }
}
