/*
 * Records a selector: how many of its items are visible selector items, the text of the selected
 * item, and its index.
 */
using Autodesk.UIModel;
namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMSelectorAttributes : UIMComplexItemAttributes
    {
        public UIMSelectorAttributes() : base() { }
        public UIMSelectorAttributes(UIMSelector selector) : base (selector)
        {
            CalculateVisibleSelectorItems(selector);
            
            // When no item is selected, SelectedItem keeps its initial "No Select" text.
            if (selector.SelectedItem != null)
            { 
                SelectedItem = selector.SelectedItem.Text;
            }

            SelectedIndex = selector.SelectedIndex;
        }

        /// <summary>
        /// VisibleSelectorItemCount
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int VisibleSelectorItemCount { get; set; }

        /// <summary>
        /// SelectedItem
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SelectedItem { get; set; } = "No Select";

        /// <summary>
        /// SelectedIndex
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SelectedIndex { get; set; }


        /// <summary>
        /// Adds one for each child that is a UIMSelectorItem with Visible visibility; items of
        /// other types and hidden or collapsed entries are not counted. Example: a visible selector
        /// item, a collapsed selector item and a visible item of another type give 1. It adds to
        /// the current value, so it relies on running once on a new record.
        /// </summary>
        void CalculateVisibleSelectorItems(UIMSelector selector)
        {
            if (selector.Items.Count <= 0)
                return;

            foreach (UIMItem item in selector.Items)
            {
                if (item is UIMSelectorItem && item.Visibility == System.Windows.Visibility.Visible )
                {
                    VisibleSelectorItemCount++;
                }
            }
        }
    }
}
