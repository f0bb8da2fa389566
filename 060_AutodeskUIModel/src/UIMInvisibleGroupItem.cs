using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>
    /// <see cref="UIMInvisibleGroupItem"/> is a special <see cref="UIMListViewGroupItem"/>
    /// that is used for groups that have no column values.
    /// </summary>
    public class UIMInvisibleGroupItem : UIMListViewGroupItem
    {
        /// <summary>
        /// Used by SetGroupValues when a row gives no group values.
        /// </summary>
        public UIMInvisibleGroupItem()
            : base()
        {

        }
    }
}
