/*
 * Extends the model event arguments with a row index, which starts at -1 and is set from the
 * constructor's irow.
 */
using Autodesk.UIModel.Events;
using System.Windows;

namespace Autodesk.UIModel
{
    internal class ListMouseOverArgs : ModelEventArgs
    {
        public int row { get; set; } = -1;

        public ListMouseOverArgs(EModelEventType type, EUIType uiType , int irow) :
            base(type, uiType)
        {
            row = irow;
        }
    }
}
