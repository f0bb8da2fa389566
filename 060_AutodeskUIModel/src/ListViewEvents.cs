/*
 * Carries a list view cell's row and column to model event handlers, when editing begins and when
 * it is ending (with the edited string); both pass the event and UI kinds to ModelEventArgs.
 */
using Autodesk.UIModel.Events;

namespace Autodesk.UIModel
{
    class ListBeginEditArgs : ModelEventArgs
    {
        /// <summary>
        /// The -1 defaults are always overwritten by the constructor, which stores any index
        /// unchecked.
        /// </summary>
        public int row { get; set; } = -1;
        public int col { get; set; } = -1;

        public ListBeginEditArgs(EModelEventType type, EUIType uiType, int irow, int icol) : base(type, uiType)
        {
            row = irow;
            col = icol;
        }
    }
    
    class ListCellEditEndingArgs : ModelEventArgs
    {
        public int row { get; set; } = -1;
        public int col { get; set; } = -1;
        public string val { get; set; }

        public ListCellEditEndingArgs(EModelEventType type, EUIType uiType, int irow, int icol, string value) : base(type, uiType)
        {
            row = irow;
            col = icol;
            val = value;
        }

    }
}
