/*
 * Turns button-like UIModel items into serializable records. Each constructor passes the item to
 * its base constructor, then copies the type's own state into properties that are written as XML
 * attributes. The parameterless constructors let XmlSerializer create instances. Tri-state check
 * values are stored as text, so an unset state can be written as the literal "null".
 */
using Autodesk.UIModel;
namespace Autodesk.Inventor.UiaPlayer
{
    public class UIMButtonAttributes : UIMItemAttributes
    {
        public UIMButtonAttributes(): base() { }
        /// <summary>
        /// base(button) runs before this body, so the base record is already filled when the two
        /// flags are copied.
        /// </summary>
        public UIMButtonAttributes(UIMButton button) : base (button)
        {
            IsDefault = button.IsDefault;
            IsCancel = button.IsCancel;
        }


        /// <summary>
        /// IsDefault
        /// </summary>
         [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDefault { get; set; }

        /// <summary>
        /// IsCancel
        /// </summary>
         [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCancel { get; set; }
    }


    public class UIMSelectButtonAttributes : UIMButtonAttributes
    {
        public UIMSelectButtonAttributes(): base() { }
        public UIMSelectButtonAttributes(UIMSelectButton selectButton) : base(selectButton)
        {
            IsActive = selectButton.IsActive;
            SelectionCount = selectButton.SelectionCount;
        }


        /// <summary>
        /// IsActive
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsActive { get; set; }


        /// <summary>
        /// SelectionCount
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SelectionCount { get; set; }
    }


    public class UIMCheckBoxAttributes : UIMButtonAttributes
    {
        public UIMCheckBoxAttributes() : base() { }

        public UIMCheckBoxAttributes(UIMCheckBox checkBox) : base(checkBox)
        {
            // A nullable bool prints as "True" or "False". The no-value case is written out
            // explicitly as "null".
            if (checkBox.IsChecked != null)
                IsChecked = checkBox.IsChecked.ToString();
            else
                IsChecked = "null";
        }

        // The UIMToggleButton::IsChecked is implemented differently from others items.
        // IsChecked = true means the button is Off, but not On.
        public UIMCheckBoxAttributes(UIMToggleButton toggleButton) : base(toggleButton)
        {
            // This local shadows the IsChecked property, which is why the property is reached
            // through this. further down.
            bool? IsChecked = toggleButton.IsChecked;

            // Only the item with this exact Id is adjusted. Its raw flag is inverted, and the
            // tooltip is chosen from the raw flag. Example: raw true sets ToolTip from OffToolTip
            // and flips the flag to false, so IsChecked becomes "False".
            if (toggleButton.Id == "SolidOrSurface")
            {
                // Value requires the toggle to report a state. For this item, a null flag raises
                // InvalidOperationException before the inversion.
                if (IsChecked.Value)
                    ToolTip = toggleButton.OffToolTip.ToString(); 
                else
                    ToolTip = toggleButton.OnToolTip.ToString(); 

                // Negating a bool? swaps true and false and leaves null as null.
                IsChecked = !IsChecked; 
            }

            // All other toggle buttons keep their raw flag unchanged.
            if (IsChecked != null)
                this.IsChecked = IsChecked.ToString();
            else
                this.IsChecked = "null";
        }


        /// <summary>
        /// IsChecked - No-Default, on purpose
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsChecked { get; set; }
    }

    public class UIMListViewHeaderButtonAttributes : UIMButtonAttributes
    {
        public UIMListViewHeaderButtonAttributes() : base() { }
        public UIMListViewHeaderButtonAttributes(UIMListViewHeaderButton listViewHeaderButton) 
            : base(listViewHeaderButton)
        {
            IsOrderAscending = listViewHeaderButton.IsOrderAscending;
            IsOrderDescending = listViewHeaderButton.IsOrderDescending;
        }


        /// <summary>
        /// IsOrderAscending
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsOrderAscending { get; set; }

        /// <summary>
        /// IsOrderDescending
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsOrderDescending { get; set; }
    }
}
