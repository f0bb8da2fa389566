/*
 * Records a selector item, adding whether it is selected to the fields its base record collects,
 * written as an XML attribute.
 */
using Autodesk.UIModel;
namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMSelectorItemAttributes : UIMItemAttributes
    {
        public UIMSelectorItemAttributes() : base() { }

        public UIMSelectorItemAttributes(UIMSelectorItem selectorItem) : base(selectorItem)
        {  
            IsSelected = selectorItem.IsSelected;
        }

        /// <summary>
        /// IsSelected
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSelected { get; set; }
    }
}
