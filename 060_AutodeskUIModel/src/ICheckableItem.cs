/*
 * Contract for items with a three-state check: true, false or null.
 */
using System;

namespace Autodesk.UIModel
{
    public interface ICheckableItem
    {
        Nullable<bool> IsChecked { get; set;}
    }
}
