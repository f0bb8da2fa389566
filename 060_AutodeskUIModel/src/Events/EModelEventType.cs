namespace Autodesk.UIModel.Events
{
    using System.Windows;

    /// <summary>
    /// Event types used internally by Command Panel UI Model classes. 
    /// Do not use these events in your code.
    /// </summary>
    internal enum EModelEventType
    {
        /// <summary>
        /// To check if the UI item has the focus. Should fire by
        /// view when changing to new view.
        ///     EventArgs.Node = UIItem
        ///     EventArgs.Info = bool, whether has focus.
        /// </summary>
        HasFocus,

        /// <summary>
        /// To set the UI item to have focus. Should fire by
        /// view when changing to new view.
        ///     EventArgs.Node = UIItem
        /// </summary>
        SetFocus,

        /// <summary>
        /// To get the editor's current selection. The input should be
        /// an editor item, and the output should be the selection range.
        ///     EventArgs.Node = editor item
        ///     InputValue = editor item
        ///     OutputValue = SelectionNode (start and length)
        /// </summary>
        EditorGetSelection,

        /// <summary>
        /// To set the editor's current selection. The input should be
        /// a selection range, and there is no output.
        ///     EventArgs.Node = editor item
        ///     InputValue = SelectionNode (start and length)
        /// </summary>
        EditorSetSelection,

        /// <summary>
        /// To get the editor's current selection text. The input should
        /// be an editor item, and the output should be the string.
        ///     EventArgs.Node = editor item
        ///     InputValue = editor item
        ///     OutputValue = string
        /// </summary>
        EditorGetSelectionText,

        /// <summary>
        /// To set the editor's current selection text. The input should
        /// be a string, and there is no output.
        ///     EventArgs.Node = editor item
        ///     InputValue = string
        /// </summary>
        EditorSetSelectionText,

        /// <summary>
        /// To get the editor text box's size. The input should
        /// be an editor item, and the output should be a Size.
        ///     EventArgs.Node = editor item
        ///     InputValue = editor item
        ///     OutputValue = Size
        /// </summary>
        EditorGetBoxSize,

        /// <summary>
        /// To set the editor text box's color. The input should
        /// be a Color, and there is no output.
        ///     EventArgs.Node = editor item
        ///     InputValue = Color
        /// </summary>
        EditotSetTextColor,

        /// <summary>
        /// To set the editor's font size scale. The input should
        /// be a scale value, and there is no output.
        ///     EventArgs.Node = editor item
        ///     InputValue = scale
        /// </summary>
        EditorSetFontSizeScale,

        /// <summary>
        /// To set the editor's enable arrow variable. The input should
        /// be an enable value, and there is no output.
        ///     EventArgs.Node = editor item
        ///     InputValue = enableArrow
        /// </summary>
        EditorSetEnableArrow,

        /// <summary>
        /// To notify editor begin edit event. There is no input and output.
        ///     EventArgs.Node = editor item
        /// </summary>
        BeginEdit,

        /// <summary>
        /// To notify editor end edit event. There is no input and output.
        ///     EventArgs.Node = editor item
        /// </summary>
        EndEdit,

        /// <summary>
        /// To notify editor row end edit event.
        /// This event is necessary because the focus is not be forwarded to the row editor.
        /// we need a mechanism to detect the end edit event when the row editor is updated.
        /// </summary>
        RowEditEnding,

        /// <summary>
        /// To notify editor mouse over event, as editor text box has its tooltip setting.
        /// </summary>
        MouseOver,

        /// <summary>
        /// To notify editor locking current selection, as editor text box has its own handling
        /// of mouse down event within its selection.
        /// </summary>
        EditorLockSelection,

        /// <summary>
        /// To notify listview pre-sort event, usually would be used to ask backend to update the list items.
        ///     EventArgs.Node = listview
        /// </summary>
        ListViewPreSort,

        /// <summary>
        /// To notify listview post-sort event, usually would be used to ask backend to refresh the listview.
        ///     EventArgs.Node = listview
        /// </summary>
        ListViewPostSort,

        /// <summary>
        /// To set the abCompleteOpen from the editor.
        /// </summary>
        EditorSetAutoCompleteOpen
    }
}
