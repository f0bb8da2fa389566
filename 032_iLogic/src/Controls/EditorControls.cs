#region

using System;
using System.Windows;

#endregion

namespace iLogic.Controls
{
    /// <summary>
    /// Asks for the header to be shown; a handler can set DisregardUISetting to override the user's
    /// choice.
    /// </summary>
    internal class ForceShowHeaderEventArgs : EventArgs
    {
        /// <summary>
        ///     Set to <see langword="true" /> to indicate that the Header should be
        ///     shown regardless of the user UI setting.
        /// </summary>
        internal bool DisregardUISetting { get; set; }
    }

    internal class LineAndColumnNumberEventArgs : EventArgs
    {
        /// <summary>
        ///     The current line where the cursor is in the text editor.
        /// </summary>
        internal int LineNumber { get; set; }

        /// <summary>
        ///     The current column where the cursor is in the text editor.
        /// </summary>
        internal int ColumnNumber { get; set; }
    }

    /// <summary>
    /// Tells listeners whether undo and redo are currently possible, so they can enable or disable
    /// those actions.
    /// </summary>
    internal class CanUndoRedoEventArgs : EventArgs
    {
        internal bool CanUndo { get; set; }
        internal bool CanRedo { get; set; }
    }
}
