/*
 * Context menu whose checkable option entries can be saved. GenerateXmlElement builds an Options
 * element with one child per qualifying entry, holding its checked state. When a selection fires
 * and the group sits directly under a command panel, the notification is sent without this menu as
 * sender.
 */
using System.Xml;
using System.Windows;


namespace Autodesk.UIModel
{
    [Class(Name="UIMContextMenuGroup")]
    [System.Windows.Markup.ContentProperty("Items")]
    public class UIMContextMenuGroup : UIMContextMenu
    {
        public bool WithHelpMenu { get; set; }
        public bool? HidePresets { get; set; }
        public bool? EnterCommit { get; set; }

        /// <summary>
        /// should preset locations item be setup
        /// </summary>
        public bool LibraryLocation { get; set; }
	
        public UIMContextMenuGroup()
        {
        }

        protected override void _OnMenuItemSelectedCmd(UIMContextMenuItem item)
        {
            UIMCmdTarget target = GetCmdTarget();
            // Directly under a UIMCmdPanel and with a command target, the notification gets a null
            // sender; otherwise the base sends this menu as sender.
            if (target != null && this.Parent is UIMCmdPanel)
            {
                target.fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, null, item, null);
                Util.ADPUtil.PP_RecordContextMenu(CmdPanel.FindByItem(this), item);
            }
            else
            {
                base._OnMenuItemSelectedCmd(item);
            }
        }

        /// <summary>
        /// Generate xml element based on the checkable, saveable menu items.
        /// </summary>
        /// <param name="globalElements">true: only include global settings; false: exclude global settings</param>
        public XmlElement GenerateXmlElement(bool globalElements)
        {
            XmlDocument xdoc = new XmlDocument();
            XmlElement root = xdoc.CreateElement("Options");

            foreach (UIMItem item in Items)
            {
                UIMContextMenuItem menuItem = item as UIMContextMenuItem;

                // An entry qualifies only if it is checkable and savable and its group matches the
                // request: true keeps only the Global group, false keeps every other entry,
                // including those with a null GroupId.
                if( (menuItem != null) && (globalElements == (menuItem.GroupId != null && menuItem.GroupId == UIMContextMenuItem.GlobalGroupName)) && menuItem.IsCheckable && menuItem.IsSavable )
                {
                    XmlElement subElement = xdoc.CreateElement(menuItem.Id);
                    // Id becomes the element name, so CreateElement throws on an Id that is not a
                    // valid XML name; a null IsChecked is written as an empty string.
                    subElement.SetAttribute("Value", menuItem.IsChecked.ToString());
                    root.AppendChild(subElement);
                }            
            }

            return root;
        }
		
    }
}
