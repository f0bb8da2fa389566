/*
 * Exposes one shared WPF cursor loaded from the cmd_select_add.cur resource; the stream field is
 * declared first, so it is initialized before the cursor that reads it.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Windows;

namespace Autodesk.UIModel
{
    public class UIMCursor
    {
        public static Cursor AddCursor
        {
            get
            {
                return _addCursor;
            }
        }
        #region private fields

        private static System.Windows.Resources.StreamResourceInfo _addCursorInfo =
            Application.GetResourceStream(new Uri("/AdUIModel;component/Resources/Cursors/cmd_select_add.cur", UriKind.Relative));

        private static Cursor _addCursor = new Cursor(_addCursorInfo.Stream);

        #endregion // Private Fields
    }
}
