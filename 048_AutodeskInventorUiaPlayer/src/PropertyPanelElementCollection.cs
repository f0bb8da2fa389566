/*
 * Builds an XML snapshot of a command property panel for validation. DumpCollection gathers the
 * panel's breadcrumb items, then every item the panel's ForEach yields, then the HUD floating
 * window's value editor when that window is visible, and finally serializes the collected records.
 * Each item passes a filter chain (visibility up the parent chain, unnamed context menus, ignored
 * types) before CreateAttributes maps it to the matching attributes record and registers that
 * record type by name. Presets also add one record per preset entry and recurse into their
 * setting-menu items. Records build up in the inherited AttributesItems list in the order they are
 * added.
 */
using System.Linq;
using Autodesk.Inventor.UiaModel;
using Autodesk.UIModel;
using System.Xml.Serialization;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.HUD;

namespace Autodesk.Inventor.UiaPlayer
{
    public class PropertyPanelElementCollection : ValidationCollectionBase
    {
        /// <summary>
        /// Picks the record type through a chain of casts in which the first non-null match wins.
        /// If an item is of two listed types, the earlier test decides its record, so move a test
        /// only with that in mind. Toggle buttons share the checkbox record and its "UIMCheckBox"
        /// name. Each branch pairs the record with an AddXmlIncludeAttribute call naming the same
        /// type. Items of no listed type fall back to the plain UIMItemAttributes record.
        /// </summary>
        private UIMItemAttributes CreateAttributes(UIMItem item)
       {
            UIMItemAttributes attributes;
            UIMToggleButton toggleButton = item as UIMToggleButton;
            UIMCheckBox checkbox = item as UIMCheckBox;
            UIMListViewHeaderButton listViewHeaderButton = item as UIMListViewHeaderButton;
            UIMSelectButton uimSelect = item as UIMSelectButton;
            UIMButton button = item as UIMButton;
            UIMRvec rvec = item as UIMRvec;
            UIMEditor edit = item as UIMEditor;
            UIMCmdPanel orderedList = item as UIMCmdPanel;
            UIMToolBar toolBar = item as UIMToolBar;
            UIMHeaderGroup headerGroup = item as UIMHeaderGroup;
            Autodesk.UIModel.UIMPreset uimpreset = item as Autodesk.UIModel.UIMPreset;
            UIMBreadCrumb breadCrumb = item as UIMBreadCrumb;
            UIMListViewItem listViewItem = item as UIMListViewItem;
            UIMCommandControlGroup commadControlGroup = item as UIMCommandControlGroup;
            UIMContextMenu contextMenu = item as UIMContextMenu;
            UIMContextMenuItem contextMenuItem = item as UIMContextMenuItem;
            UIMSelector uiMSelector = item as UIMSelector;
            UIMExpander uimExpander = item as UIMExpander;
            UIMCustomizedItem uiMCustomizeItem = item as UIMCustomizedItem;
            UIMListView uiMListView = item as UIMListView;
            UIMBreadCrumbItem uiMBreadCrumbItem= item as UIMBreadCrumbItem;

            UIMLabel uiMLabel = item as UIMLabel;
            UIMSelectorItem uiMSelectorItem = item as UIMSelectorItem;

            if (toggleButton != null)
            {
                attributes = new UIMCheckBoxAttributes(toggleButton);
                AddXmlIncludeAttribute("UIMCheckBox", typeof(UIMCheckBoxAttributes));
            }
            else if (checkbox != null)
            {
                attributes = new UIMCheckBoxAttributes(checkbox);
                AddXmlIncludeAttribute("UIMCheckBox", typeof(UIMCheckBoxAttributes));
            }
            else if (listViewHeaderButton != null)
            {
                attributes = new UIMListViewHeaderButtonAttributes(listViewHeaderButton);
                AddXmlIncludeAttribute("UIMListViewHeaderButton", typeof(UIMListViewHeaderButtonAttributes));
            }
            else if (uimSelect != null)
            {
                attributes = new UIMSelectButtonAttributes(uimSelect);
                AddXmlIncludeAttribute("UIMSelectButton", typeof(UIMSelectButtonAttributes));
            }
            else if (button != null)
            {
                attributes = new UIMButtonAttributes(button);
                AddXmlIncludeAttribute("UIMButton", typeof(UIMButtonAttributes));
            }
            else if (rvec != null)
            {
                attributes = new UIMRvecAttributes(rvec);
                AddXmlIncludeAttribute("UIMRvec", typeof(UIMRvecAttributes));
            }
            else if (edit != null)
            {
                attributes = new UIMEditorAttributes(edit);
                AddXmlIncludeAttribute("UIMEditor", typeof(UIMEditorAttributes));
            }
            else if (orderedList != null)
            {
                attributes = new UIMCmdPanelAttributes(orderedList);
                AddXmlIncludeAttribute("UIMCmdPanel", typeof(UIMCmdPanelAttributes));
            }
            else if (toolBar != null)
            {
                attributes = new UIMToolBarAttributes(toolBar);
                AddXmlIncludeAttribute("UIMToolBar", typeof(UIMToolBarAttributes));
            }
            else if (headerGroup != null)
            {
                attributes = new UIMHeaderGroupAttributes(headerGroup);
                AddXmlIncludeAttribute("UIMHeaderGroup", typeof(UIMHeaderGroupAttributes));
            }
            else if (uimpreset != null)
            {
                attributes = new UIMPresetAttributes(uimpreset);
                AddXmlIncludeAttribute("UIMPreset", typeof(UIMPresetAttributes));
            }
            else if (breadCrumb != null)
            {
                attributes = new UIMBreadCrumbAttributes(breadCrumb);
                AddXmlIncludeAttribute("UIMBreadCrumb", typeof(UIMBreadCrumbAttributes));
            }
            else if (listViewItem != null)
            {
                attributes = new UIMListViewItemAttributes(listViewItem);
                AddXmlIncludeAttribute("UIMListViewItem", typeof(UIMListViewItemAttributes));
            }
            else if (commadControlGroup != null)
            {
                attributes = new UIMCommandControlGroupAttributes(commadControlGroup);
                AddXmlIncludeAttribute("UIMCommandControlGroup", typeof(UIMCommandControlGroupAttributes));
            }
            else if (contextMenu != null)
            {
                attributes = new UIMContextMenuAttributes(contextMenu);
                AddXmlIncludeAttribute("UIMContextMenu", typeof(UIMContextMenuAttributes));
            }
            else if (contextMenuItem != null)
            {
                attributes = new UIMContextMenuItemAttributes(contextMenuItem);
                AddXmlIncludeAttribute("UIMContextMenuItem", typeof(UIMContextMenuItemAttributes));
            }
            else if (uiMSelector != null)
            {
                attributes= new UIMSelectorAttributes(uiMSelector);
                AddXmlIncludeAttribute("UIMSelector", typeof(UIMSelectorAttributes));
            }
            else if (uimExpander != null)
            {
                attributes = new UIMExpanderAttributes(uimExpander);
                AddXmlIncludeAttribute("UIMExpander", typeof(UIMExpanderAttributes));
            }
            else if(uiMCustomizeItem!=null)
            {
                attributes= new UIMCustomizedItemAttributes(uiMCustomizeItem);
                AddXmlIncludeAttribute("UIMCustomizedItem", typeof(UIMCustomizedItemAttributes));
            }
            else if (uiMListView != null)
            {
                attributes = new UIMListViewAttributes(uiMListView);
                AddXmlIncludeAttribute("UIMListView", typeof(UIMListViewAttributes));
            }
            else if (uiMBreadCrumbItem!= null)
            {
                attributes= new UIMBreadCrumbItemAttributes(uiMBreadCrumbItem);
                AddXmlIncludeAttribute("UIMBreadCrumbItem", typeof(UIMBreadCrumbItemAttributes));
            }
            else if (uiMLabel != null)
            {
                attributes = new UIMLabelAttributes(uiMLabel);
                AddXmlIncludeAttribute("UIMLabel", typeof(UIMLabelAttributes));
            }
            else if (uiMSelectorItem!= null)
            {
                attributes= new UIMSelectorItemAttributes(uiMSelectorItem);
                AddXmlIncludeAttribute("UIMSelectorItem", typeof(UIMSelectorItemAttributes));
            }
            else
            {
                attributes = new UIMItemAttributes(item);
                AddXmlIncludeAttribute("UIMItem", typeof(UIMItemAttributes));
            }
            // Every path assigns a newly constructed record, so the method never returns null.
            return attributes;
       }
        /// <summary>
        /// Determines whether a UIM item is visible in the UI.
        /// </summary>
        /// <param name="item">The UIM item to check.</param>
        /// <returns>True if the item and all its parents are visible; otherwise, false.</returns>
        private bool IsUIMItemVisibie(UIMItem item)
        {
            // Any state other than Visible, such as Hidden or Collapsed, rejects the item. The
            // check then repeats on each ancestor, so an item under a hidden parent counts as
            // invisible. Recursion ends at an item whose Parent is null.
            if (item.Visibility != System.Windows.Visibility.Visible)
            { 
                return false;
            }
            if (item.Parent != null)
            {
                return IsUIMItemVisibie(item.Parent);
            }
            return true;
        }
        /// <summary>
        /// Determines whether a UIM item is expanded in the UI.
        /// </summary>
        /// <param name="item">The UIM item to check.</param>
        /// <returns>True if the item is expanded and all its parents are expanded; otherwise, false.</returns>
        private bool IsUIMItemExpanded(UIMItem item)
        {
            // Only expanders can block. An item that is not a UIMExpander, or an expander that is
            // open, passes the check on to its parent, so a leaf under a collapsed expander two
            // levels up yields false.
            var itemExpander = item as UIMExpander;
            if (itemExpander != null && !itemExpander.IsExpanded)
            {
                return false;
            }
            if (item.Parent != null)
            {
                return IsUIMItemExpanded(item.Parent);
            }
            return true;
        }
        /// <summary>
        /// Checks if the given UIM item is an unnamed context menu.
        /// </summary>
        /// <param name="item">The UIM item to check.</param>
        /// <returns>True if the item is an unnamed context menu; otherwise, false.</returns>
        private bool IsUnnamedContextMenu(UIMItem item)
        {
            var uiMContextMenu = item as UIMContextMenu;
            if (uiMContextMenu != null && uiMContextMenu.Id == null)
            {
                return true;
            }

            var uiMContextMenuItem = item as UIMContextMenuItem;
            // Only the immediate parent is tested. An item nested deeper inside an unnamed menu's
            // submenu is caught here only if its own parent menu has no Id.
            if (uiMContextMenuItem != null && uiMContextMenuItem.Parent != null)
            {
                var parentMenu = uiMContextMenuItem.Parent as UIMContextMenu;
                if (parentMenu != null && parentMenu.Id == null)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Determines if a UIMItem is of an ignored type.
        /// </summary>
        /// <param name="item">The UIMItem to check.</param>
        /// <returns>True if the item is of an ignored type; otherwise, false.</returns>
        private bool IsIgnoredUIMItemType(UIMItem item)
        {
            // Separators and row composers never produce a record.
            if (item is Autodesk.UIModel.UIMSeparator || item is Autodesk.UIModel.UIMRowComposer)
            {
                return true;
            }

            // A selector item is recorded only while it is selected, so only the chosen entries of
            // a selector appear.
            UIMSelectorItem selectorItem = item as UIMSelectorItem;
            if (selectorItem != null && !selectorItem.IsSelected)//ignore the selector item is not show
            {
                return true;
            }
            // Children of column definitions and list-view group items are dropped because of
            // their parent's type alone, whatever their own type is.
            if(item.Parent is UIMListViewColumnDefinition|| item.Parent is UIMListViewGroupItem)//UIMListViewHeader will split to the UIMListViewColumnDefinition
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the given UIM item should be filtered out based on various criteria.
        /// </summary>
        /// <param name="item">The UIM item to check.</param>
        /// <returns>True if the item is filtered out; otherwise, false.</returns>
        private bool IsFilteredItem(UIMItem item)
        {
            // Checks run in this order and stop at the first hit. The visibility walk over all
            // ancestors therefore runs for every item, including items a type check would reject.
            if (!IsUIMItemVisibie(item))
            {
                return true;
            }

            if (IsUnnamedContextMenu(item))
            {
                return true;
            }
            if (IsIgnoredUIMItemType(item))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds attributes for a UIM item and its children.
        /// </summary>
        /// <param name="item">The UIM item to add attributes for.</param>
        private void AddUIMItemAttributes(UIMItem item)
        {
            // A filtered item adds nothing; for a preset this also skips its entries and
            // setting-menu items.
            if (IsFilteredItem(item))
            {
                return;
            }

            // A preset is recorded first as a whole, then one PresetItemAttributes per entry in
            // Presets.Items, then each setting-menu item through this same method. Those menu
            // items are therefore filtered too and may themselves be presets.
            Autodesk.UIModel.UIMPreset uimPreset = item as Autodesk.UIModel.UIMPreset;
            if (uimPreset != null)
            {
                base.AttributesItems.Add(CreateAttributes(uimPreset));
                foreach (AdCmdPreset adPreset in uimPreset.Presets.Items)
                {
                    base.AttributesItems.Add(new PresetItemAttributes(adPreset));
                    AddXmlIncludeAttribute("AdCmdPreset", typeof(PresetItemAttributes));
                }
                uimPreset.BuildPresetSettingMenu();
                foreach (var item1 in uimPreset.PresetSettingMenuItems.Items)
                {
                    //Avoid Custom TBC fail
                    AddUIMItemAttributes(item1);
                }
                return;
            }
            // A non-preset item adds exactly one record, and this method does not visit its
            // children; nested items are recorded only if the caller passes them in.
            base.AttributesItems.Add(CreateAttributes(item));
        }

        public void DumpCollection(UIMCmdPanel panel)
        {
            // A null panel still yields a result: an empty XmlResult is appended to CaseResult and
            // nothing is serialized.
            if (panel == null)
            {
                Autodesk.Inventor.UiaModel.CaseResult.Append(new XmlResult());
                return;
            }

            // Breadcrumb items are read only when the panel's UI is a CmdPanel, and they come
            // before the panel's own items in the output.
            CmdPanel cmdPanel = panel.UI as CmdPanel;
            if (cmdPanel != null)
            {
                //Dump the BreadCrumb
                foreach (UIMBreadCrumbItem item in cmdPanel.BreadCrumbItems)
                {
                    AddUIMItemAttributes(item);
                }
            }
            //Dump the objects in HUD window
            //Note:Do the HUD dump in children
            panel.ForEach(x => AddUIMItemAttributes(x));
            // The HUD editor is added only when the HUDController's UI is a UIMFloatingWindow that
            // is Visible, and its record comes last.
            var hudWindow = HUDController.Instance.HUDUI as Autodesk.UIModel.UIMWindow.UIMFloatingWindow;
            if (hudWindow != null && hudWindow.Visibility == System.Windows.Visibility.Visible)
            {
                // The record is built from the window's Data as a UIMRvec and starts with Position
                // at its PropertyPanel default and HasFocus false.
                UIMRvecAttributes uiMRvecAttributes = new UIMRvecAttributes(hudWindow.Data as UIMRvec);
                // If Keyboard.FocusedElement is null or not a UIElement, HasFocus stays false.
                System.Windows.UIElement uiElement = System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement;
                if (uiElement != null)
                {
                    //Set the focus for the rvec item which is in HUD window
                    if (System.Windows.Input.FocusManager.GetFocusScope(uiElement) == hudWindow)
                    {
                        // HasFocus is set when the keyboard-focused element's nearest focus scope
                        // is the HUD window itself.
                        uiMRvecAttributes.HasFocus = true;
                    }
                }
                // Position is overwritten with the HUD name so this record can be told apart from
                // editors inside the panel.
                uiMRvecAttributes.Position = RVECPosition.HUD.ToString();
                AttributesItems.Add(uiMRvecAttributes);
            }
            // Serializes everything gathered, passing this collection's type, so AttributesItems
            // must be complete before this call.
            base.SerializeCollection(typeof(PropertyPanelElementCollection));
        }
    }
}
