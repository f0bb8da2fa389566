/*
 * Records a context menu and its on-screen items as XML validation data. DumpCollection adds a
 * ContextMenuAttributes record for the menu element. It then uses UI Automation to find every
 * descendant whose control type matches what GetControlTypeOfMenuItem picks for that menu, and
 * adds a ContextMenuItemAttributes record for each one that is not offscreen. It serializes the
 * collection last. Each Create helper registers its record type through AddXmlIncludeAttribute
 * before building the record.
 */
using System;
using System.Xml.Serialization;

using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    [XmlRoot("contextMenu")]
    public class ContextMenuCollection : ValidationCollectionBase
    {
        #region public method

        public void DumpCollection(IUIAutomationElement menuElement)
        {
            this.AttributesItems.Add(CreateMenuAttribute(menuElement));

            IUIAutomationElementArray menuItems;

            // The condition matches a single control type chosen from the menu element itself, so
            // descendants of any other type under the same menu are not recorded.
            IUIAutomationCondition condition = UiaContext.Automation.CreatePropertyCondition(
                (int)UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, GetControlTypeOfMenuItem(menuElement));

            menuItems = menuElement.FindAll(
                TreeScope.TreeScope_Descendants, condition);

            // Items are added in the order FindAll returns them, after the menu's own record.
            for (int index = 0; index < menuItems.Length; index++)
            {
                var item = menuItems.GetElement(index);

                // ignor offscreen item
                if (item.CurrentIsOffscreen == (int)VariantBool.VARIANT_FALSE)
                {
                    this.AttributesItems.Add(CreateMenuItemAttribute(item));
                }
            }

            this.SerializeCollection(typeof(ContextMenuCollection));
        }

        #endregion public method
        /// <summary>
        /// A menu whose framework is WinForm and whose class name starts with WindowsForms10
        /// exposes its items as buttons. Otherwise a list control uses list items, and any other
        /// menu uses menu items.
        /// </summary>
        private int GetControlTypeOfMenuItem(IUIAutomationElement menuElement)
        {
            if (menuElement.CurrentFrameworkId == "WinForm" && 
                menuElement.CurrentClassName.StartsWith("WindowsForms10"))
            {
                return UIAutomationClient.UIA_ControlTypeIds.UIA_ButtonControlTypeId;
            }
            else
            {
                return menuElement.CurrentControlType == UIAutomationClient.UIA_ControlTypeIds.UIA_ListControlTypeId ?
                    UIAutomationClient.UIA_ControlTypeIds.UIA_ListItemControlTypeId : UIAutomationClient.UIA_ControlTypeIds.UIA_MenuItemControlTypeId;
            }
        }

        private ContextMenuAttributes CreateMenuAttribute(IUIAutomationElement element)
		{
			AddXmlIncludeAttribute("ContextMenuAttributes", typeof(ContextMenuAttributes));

            return new ContextMenuAttributes(element);
		}

        private ContextMenuItemAttributes CreateMenuItemAttribute(IUIAutomationElement element)
        {
            AddXmlIncludeAttribute("ContextMenuItemAttributes", typeof(ContextMenuItemAttributes));

            return new ContextMenuItemAttributes(element);
        }

    }
    [XmlInclude(typeof(ContextMenuAttributes))]
    public class ContextMenuAttributes : ItemAttributes
    {
        public ContextMenuAttributes() { }

        public ContextMenuAttributes(IUIAutomationElement element)
        {
            Name = element.CurrentName;
        }
        #region Properties

        [XmlAttribute]
        public string Name { get; set; }

        #endregion Properties

    }
    [XmlInclude(typeof(ContextMenuItemAttributes))]
    public class ContextMenuItemAttributes : ContextMenuAttributes
    {
        public ContextMenuItemAttributes() { }
        public ContextMenuItemAttributes(IUIAutomationElement element): base(element)
        {
            AutomationId = element.CurrentAutomationId;
            // IsEnabled keeps the int returned by CurrentIsEnabled rather than converting it to
            // bool, so the XML holds that number.
            IsEnabled = element.CurrentIsEnabled;
        }
        #region Properties

        [XmlAttribute]
        public string AutomationId { get; set; }

        [XmlAttribute]
        public int IsEnabled { get; set; }

        #endregion Properties

    }

}
