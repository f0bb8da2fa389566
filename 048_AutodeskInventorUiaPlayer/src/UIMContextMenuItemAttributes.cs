/*
 * Records a context menu item's check state for XML output. IsChecked is stored as "True",
 * "False", or the text "null" when the item reports no state. IsCheckable records whether the item
 * can be checked at all and defaults to false for records made without an item.
 */
using Autodesk.UIModel;
namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMContextMenuItemAttributes : UIMComplexItemAttributes
    {
        public UIMContextMenuItemAttributes(): base() { }
        public UIMContextMenuItemAttributes(UIMContextMenuItem contextMenuItem)
                : base(contextMenuItem)
        {
            if (contextMenuItem.IsChecked != null)
                IsChecked = contextMenuItem.IsChecked.ToString();
            else
                IsChecked = "null";

            IsCheckable = contextMenuItem.IsCheckable;
        }

        /// <summary>
        /// IsChecked
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsChecked { get; set; }

        /// <summary>
        /// IsCheckable
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCheckable { get; set; } = false;
    }
}
