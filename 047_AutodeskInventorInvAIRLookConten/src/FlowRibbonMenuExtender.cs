/*
 * Supplies the extra entries of the flow ribbon's right-click menu and the commands behind them:
 * ribbon-wide appearance and reset, moving items between a panel's main area and its slideout,
 * resizing a button, and expanding or collapsing a flyout group. When the ribbon reports that a
 * context menu is opening, FlowRibbonMenuExtender records the clicked item and panel in static
 * fields and inserts its resource-defined menu items into that menu. It then has every command
 * re-raise its IsEnabled and IsChecked notifications. The commands read the clicked item and panel
 * through the extender's static properties, so their state reflects only the menu opened most
 * recently.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Internal.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.Util;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Base for the menu commands. It adapts ICommand to an abstract _Execute and lets the extender
    /// announce the state properties that subclasses add.
    /// </summary>
    abstract class RibbonMenuCmdBase : ICommand, System.ComponentModel.INotifyPropertyChanged
    {
        protected abstract void _Execute(object parameter);
        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // No command is disabled through ICommand. Enablement is reported instead by the
            // IsEnabled property that some subclasses define and RefreshUI announces.
            return true;
        }

        public void Execute(object parameter)
        {
            this._Execute(parameter);
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies by property name even when a subclass defines only one of the two properties. A
        /// listener re-reading IsEnabled is what makes RibbonItemMoveCmd recompute its target item.
        /// </summary>
        public void RefreshUI()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("IsEnabled"));
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("IsChecked"));
            }
        }
        #endregion
    }
    /// <summary>
    /// Switches the whole ribbon to one RibbonAppearance. Each instance holds one appearance, and
    /// IsChecked is true for the instance matching the ribbon's current appearance.
    /// </summary>
    class RibbonAppearanceCmd : RibbonMenuCmdBase
    {
        public RibbonAppearanceCmd(RibbonAppearance Appearance)
        {
            this.RibbonAppearance = Appearance;
        }

        public RibbonAppearance RibbonAppearance
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses the static setter, so the change does not depend on the clicked item or panel.
        /// </summary>
        protected override void _Execute(object parameter)
        {
            FlowRibbonControl.SetRibbonAppearance(RibbonAppearance);
        }

        public bool IsChecked
        {
            get
            {
                return FlowRibbonControl.GetRibbonAppearance() == this.RibbonAppearance;
            }
        }
    }
    /// <summary>
    /// Resets the ribbon only after a Yes answer in a confirmation box. The box's title is the
    /// product name with edition followed by the release year. Any other answer leaves the ribbon
    /// untouched.
    /// </summary>
    class RibbonResetCmd : RibbonMenuCmdBase
    {
        protected override void _Execute(object parameter)
        {
            string msg = (string)Module.MenuResources["ResetRibbonWarning"];
            string title = InvUtil.GetProductNameWithEdition() + " " + InvUtil.GetProductReleaseYear();
            if (System.Windows.MessageBox.Show(msg, title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                CommonPage.Instance.ResetRibbon();
            }
        }
    }
    /// <summary>
    /// Moves the clicked item between a panel's main area and its slideout. ForMainItems must match
    /// whether the item sits in the main panel, and ForExpandedItems must match whether it belongs
    /// to an expandable parent. Together these choose which of the four instances is enabled.
    /// </summary>
    class RibbonItemMoveCmd : RibbonMenuCmdBase
    {

        /// <summary>
        /// Target of the move. It is set as a side effect of reading IsEnabled and used by
        /// _Execute. If IsEnabled has not been read for the current click, Execute acts on the
        /// previous target, or does nothing when this is null.
        /// </summary>
        RibbonItem mRibbonItem = null;

        public RibbonItemMoveCmd(bool mainItems, bool expandedItems)
        {
            this.ForMainItems = mainItems;
            this.ForExpandedItems = expandedItems;
        }
        public bool ForMainItems
        {
            get;
            private set;
        }
        public bool ForExpandedItems
        {
            get;
            private set;
        }
        public bool IsEnabled
        {
            get
            {
                // Separators, and clicks that hit no item or no panel, offer no move.
                if (FlowRibbonMenuExtender.ClickedItem == null || FlowRibbonMenuExtender.ClickedPanel == null || FlowRibbonMenuExtender.ClickedItem is RibbonSeparator)
                {
                    return false;
                }
                mRibbonItem = FlowRibbonMenuExtender.ClickedItem;
                FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                if (panelSource != null)
                {
                    // Only the ref effect is used: an item inside a gallery is replaced by that
                    // gallery, so the whole gallery moves.
                    this._CoerceMenuTargetItem(ref mRibbonItem, panelSource.Items);
                }

                IFlowRibbonExpandableParent parentOfItem;
                bool inSlideout;
                bool inMainPanel = this._ItemInMainPanel(out parentOfItem, out inSlideout);

                // An item inside an expandable group is replaced by its parent's hosted item, so
                // the group moves as a unit.
                if (parentOfItem != null)
                {
                    mRibbonItem = parentOfItem.FlowItem.HostedRibbonItem;
                }
                // Example: a plain item in the main panel gives inMainPanel true and no parent,
                // which enables only the instance built with mainItems true and expandedItems
                // false. The same item in the slideout enables only the false/false instance.
                return inMainPanel == this.ForMainItems
                    && (parentOfItem != null) == this.ForExpandedItems;
            }
        }
        protected override void _Execute(object parameter)
        {
            if (FlowRibbonMenuExtender.ClickedPanel != null && mRibbonItem != null)
            {
                FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                if (panelSource != null)
                {
                    // Main-panel items go to the slideout and slideout items come back. The panel
                    // is reflowed only when the source reports that the move happened.
                    if (this.ForMainItems ? panelSource.MoveToSlideout(mRibbonItem) : panelSource.MoveFromSlidout(mRibbonItem))
                    {
                        ((FlowRibbonControl)(object)FlowRibbonMenuExtender.ClickedPanel.RibbonControl).ReflowPanel(FlowRibbonMenuExtender.ClickedPanel, false);
                    }
                }
            }
        }
        /// <summary>
        /// Asks the panel source where mRibbonItem lives. With no target, no panel, or a source
        /// that is not a FlowRibbonPanelSource, it returns false with no parent, which counts as
        /// not in the main panel.
        /// </summary>
        private bool _ItemInMainPanel(out IFlowRibbonExpandableParent parentOfItem, out bool itemInSlideout)
        {
            parentOfItem = null;
            itemInSlideout = false;
            if (mRibbonItem != null && FlowRibbonMenuExtender.ClickedPanel != null)
            {
                FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                if (panelSource != null)
                {
                    return panelSource.IsItemInMainPanel(mRibbonItem, ref parentOfItem, ref itemInSlideout);
                }
            }
            return false;
        }
        /// <summary>
        /// Depth-first search of the panel's items for targetItem, descending into row panels.
        /// Returns true when the target is found. When the target is a gallery member, targetItem
        /// is rewritten to that gallery.
        /// </summary>
        private bool _CoerceMenuTargetItem(ref RibbonItem targetItem, RibbonItemCollection collection)
        {
            if (targetItem == null || collection == null)
            {
                return false;
            }
            foreach (RibbonItem item in collection)
            {
                if (item == targetItem)
                {
                    return true;
                }
                if (item is FlowRibbonGallery)
                {
                    FlowRibbonGallery gallery = item as FlowRibbonGallery;
                    if (gallery.Items.Contains(targetItem))
                    {
                        targetItem = gallery;
                        return true;
                    }
                }
                if (item is RibbonRowPanel)
                {
                    RibbonRowPanel panel = item as RibbonRowPanel;
                    if (this._CoerceMenuTargetItem(ref targetItem, panel.Items))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Reports whether the clicked item can be resized.
    /// </summary>
    class RibbonButtonResizeContainCmd : RibbonMenuCmdBase
    {
        RibbonItem mRibbonItem = null;

        public bool IsEnabled
        {
            get
            {
                if (FlowRibbonMenuExtender.ClickedItem == null || FlowRibbonMenuExtender.ClickedPanel == null || FlowRibbonMenuExtender.ClickedItem is RibbonSeparator)
                {
                    return false;
                }
                mRibbonItem = FlowRibbonMenuExtender.ClickedItem;
                bool bResizable = true;
                FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                // When the panel source is not a FlowRibbonPanelSource, the item is treated as
                // resizable.
                if (panelSource != null && !this._IsButtonResizable(mRibbonItem, panelSource.Items))
                {
                    bResizable = false;
                }

                return bResizable;
            }
        }
        /// <summary>
        /// Rejects combos and anything outside the main panel, then scans only the top-level items.
        /// A direct match is resizable and a gallery member is not. An item matched neither way,
        /// such as one inside a row panel, defaults to resizable.
        /// </summary>
        private bool _IsButtonResizable(RibbonItem targetItem, RibbonItemCollection collection)
        {
            if (targetItem == null || collection == null)
            {
                return false;
            }
            if (targetItem is FlowRibbonCombo)
            {
                return false;
            }

            // The caller only reaches here after checking that the clicked panel's source is a
            // FlowRibbonPanelSource.
            FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
            if (!panelSource.IsItemInMainPanel(targetItem))
                return false;
            // for buttons inside gallery
            foreach (RibbonItem item in collection)
            {
                if (item == targetItem)
                {
                    return true;
                }
                if (item is FlowRibbonGallery)
                {
                    FlowRibbonGallery gallery = item as FlowRibbonGallery;
                    if (gallery.Items.Contains(targetItem))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        protected override void _Execute(object parameter)
        {
        }
    }
    /// <summary>
    /// Resizes the clicked button to the size chosen when the instance was built.
    /// </summary>
    class RibbonButtonResizeCmd : RibbonMenuCmdBase
    {
        public RibbonButtonResizeCmd(RibbonAppearance targetSize)
        {
            this.TargetSize = targetSize;
        }
        public RibbonAppearance TargetSize
        {
            get;
            private set;
        }
        public bool IsEnabled
        {
            get
            {
                if (FlowRibbonMenuExtender.ClickedItem == null || FlowRibbonMenuExtender.ClickedPanel == null || FlowRibbonMenuExtender.ClickedItem is RibbonSeparator)
                {
                    return false;
                }
                return true;
            }
        }
        public bool IsChecked
        {
            get
            {
                if (FlowRibbonMenuExtender.ClickedItem == null)
                {
                    return false;
                }
                bool bChecked = false;
                RibbonItemSize size = FlowRibbonMenuExtender.ClickedItem.Size;
                // Only two pairs count as checked: Standard size with the Normal target, and Large
                // size with the Large target. Any other size leaves every instance unchecked.
                if (size == RibbonItemSize.Standard && this.TargetSize == RibbonAppearance.Normal)
                {
                    bChecked = true;
                }
                else if (size == RibbonItemSize.Large && this.TargetSize == RibbonAppearance.Large)
                {
                    bChecked = true;
                }
                return bChecked;
            }
        }
        protected override void _Execute(object parameter)
        {

            if (FlowRibbonMenuExtender.ClickedPanel != null && FlowRibbonMenuExtender.ClickedItem != null)
            {
                FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                if (panelSource != null)
                {
                    bool bResizable = true;
                    // Resizing to the size the item already has is skipped, so no cache entry or
                    // reflow happens.
                    if (FlowRibbonMenuExtender.ClickedItem.Size == RibbonItemSize.Standard && this.TargetSize == RibbonAppearance.Normal)
                    {
                        bResizable = false;
                    }
                    else if (FlowRibbonMenuExtender.ClickedItem.Size == RibbonItemSize.Large && this.TargetSize == RibbonAppearance.Large)
                    {
                        bResizable = false;
                    }
                    if (bResizable)
                    {
                        string sizeS = "";
                        // Any target other than Large is passed to the panel source as "Standard".
                        if (this.TargetSize == RibbonAppearance.Large)
                        {
                            sizeS = "Large";
                        }
                        else
                        {
                            sizeS = "Standard";
                        }
                        panelSource.Resize(FlowRibbonMenuExtender.ClickedItem, sizeS);
                        // The item goes to CacheResizedButton after resizing and before the reflow
                        // that lays out its new size.
                        panelSource.CacheResizedButton(FlowRibbonMenuExtender.ClickedItem);
                        ((FlowRibbonControl)(object)FlowRibbonMenuExtender.ClickedPanel.RibbonControl).ReflowPanel(FlowRibbonMenuExtender.ClickedPanel, false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Expands or collapses a flyout group of ribbon items. The instance with applyToGroupedItems
    /// true acts on a clicked parent and expands its flyout. The other acts on a clicked expanded
    /// child and collapses that child's parent.
    /// </summary>
    class RibbonGroupCmd : RibbonMenuCmdBase
    {
        public RibbonGroupCmd(bool applyToGroupedItems)
        {
            ApplyToGroupItems = applyToGroupedItems;
        }
        public bool ApplyToGroupItems
        {
            get;
            private set;
        }
        public bool IsEnabled
        {
            get
            {
                if (FlowRibbonMenuExtender.ClickedItem == null)
                {
                    return false;
                }

                // A parent is eligible only for the expanding instance, and only while its flyout
                // is collapsed and able to expand.
                if (FlowRibbonMenuExtender.ClickedItem is IFlowRibbonExpandableParent)
                {
                    if (this.ApplyToGroupItems)
                    {
                        bool expanded = (FlowRibbonMenuExtender.ClickedItem as IFlowRibbonExpandableParent).FlyoutIsExpaned;
                        bool canExpland = (FlowRibbonMenuExtender.ClickedItem as IFlowRibbonExpandableParent).FlyoutCanExpand;
                        if (!expanded && canExpland)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                // The collapsing instance needs an item currently marked as an expanded member of
                // a group.
                return FlowRibbonMenuExtender.ClickedItem is IFlowRibbonExpandedCommandItem && (FlowRibbonMenuExtender.ClickedItem as IFlowRibbonExpandedCommandItem).IsExpandedItem && !this.ApplyToGroupItems;
            }
        }
        protected override void _Execute(object parameter)
        {
            if (this.ApplyToGroupItems)
            {
                IFlowRibbonExpandableParent expandableParent = FlowRibbonMenuExtender.ClickedItem as IFlowRibbonExpandableParent;
                if (expandableParent != null)
                {
                    // The flyout flag is set first, then the children take the parent's size and
                    // text settings, and then the panel is reflowed.
                    expandableParent.FlyoutIsExpaned = true;
                    this._UpdateExpandedItems(expandableParent);
                    FlowRibbonControl.CurrentRibbon().ReflowPanel(FlowRibbonMenuExtender.ClickedPanel, false);
                }
            }
            else
            {
                if (FlowRibbonMenuExtender.ClickedItem == null)
                {
                    return;
                }

                IFlowRibbonExpandableParent expandableParent = (FlowRibbonMenuExtender.ClickedItem as IFlowRibbonExpandedCommandItem).ParentItem as IFlowRibbonExpandableParent;

                if (expandableParent != null)
                {
                    expandableParent.FlyoutIsExpaned = false;
                    this._UpdateExpandedItems(expandableParent);
                }
                // The panel is reflowed even when no parent was found.
                FlowRibbonControl.CurrentRibbon().ReflowPanel(FlowRibbonMenuExtender.ClickedPanel, false);
            }
        }
        /// <summary>
        /// Copies the parent's Size and ShowText onto each child. Children that are buttons get
        /// horizontal orientation at Standard size and vertical otherwise. Large children are
        /// passed to CacheResizedButton. Nothing happens unless the parent is a RibbonButton.
        /// </summary>
        protected void _UpdateExpandedItems(IFlowRibbonExpandableParent ExpandableParent)
        {
            RibbonButton panelButton = ExpandableParent as RibbonButton;
            if (panelButton != null)
            {
                foreach (RibbonItem ribbonItem in ExpandableParent.ExpandableItems)
                {
                    if (ribbonItem != null)
                    {
                        ribbonItem.Size = panelButton.Size;
                        ribbonItem.ShowText = panelButton.ShowText;
                        RibbonButton expandItem = ribbonItem as RibbonButton;
                        if (expandItem != null)
                        {
                            expandItem.Orientation = (ribbonItem.Size == RibbonItemSize.Standard) ?
                                                                System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical;
                        }
                        if (ribbonItem.Size == RibbonItemSize.Large)
                        {
                            FlowRibbonPanelSource panelSource = FlowRibbonMenuExtender.ClickedPanel.Source as FlowRibbonPanelSource;
                            if (panelSource != null)
                            {
                                panelSource.CacheResizedButton(ribbonItem);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hooks into the ribbon's context menu and is the DataContext for the inserted menu items. Its
    /// command objects are created per extender, while the clicked item and panel are static and
    /// shared by all instances.
    /// </summary>
    internal class FlowRibbonMenuExtender : IContextMenuHandler
    {
        /// <summary>
        /// Menu items loaded from the resource module on first use, then reused for every menu they
        /// are installed into.
        /// </summary>
        private Array mMenuItems = null;
        /// <summary>
        /// The menu that currently holds the loaded items. It is used to skip reinstalling and to
        /// remove the items before they move to another menu.
        /// </summary>
        private ContextMenu mLastInstalledContextMenu;
        protected static RibbonItem mClickedItem = null;
        protected static RibbonPanel mClickedPanel = null;
        /// <summary>
        /// Loads the items once and sets each control's DataContext to this extender, so they can
        /// bind to its command properties. Returns whether items are available.
        /// </summary>
        private bool _Load()
        {
            if (mMenuItems == null)
            {
                mMenuItems = InvRibbonUIResources.ResourceModules.FlowRibbonMenuResource["RibbonContextMenu"] as Array;
                foreach (Control ctrl in mMenuItems)
                {
                    if (ctrl != null)
                    {
                        ctrl.DataContext = this;
                    }
                }
            }
            return (mMenuItems != null);
        }

        public void RibbonControl_ContextMenuOpened(object sender, RibbonContextMenuEventArgs e)
        {
            // Install comes first so the static clicked item and panel are current before the
            // commands' state is re-announced.
            this._Install(e.ContextMenu, e.Item, e.Panel);
            this._RefreshUI();
        }
        public void RibbonControl_ContextMenuClosed(object sender, RibbonContextMenuEventArgs e)
        {
        }
        private void _RefreshUI()
        {
            RibbonAppearanceNormal.RefreshUI();
            RibbonAppearanceTextOff.RefreshUI();
            RibbonAppearanceSmall.RefreshUI();
            RibbonAppearanceCompact.RefreshUI();
            RibbonAppearanceLarge.RefreshUI();
            RibbonAppearanceResetRibbon.RefreshUI();
            ExpandedToMainMoveCmd.RefreshUI();
            MainToExpandedMoveCmd.RefreshUI();
            GroupExpandedToMainMoveCmd.RefreshUI();
            GroupMainToExpandedMoveCmd.RefreshUI();
            MakeButtonSizeContainerCmd.RefreshUI();
            MakeButtonSizeStandardCmd.RefreshUI();
            MakeButtonSizeLargeCmd.RefreshUI();
            GroupCmd.RefreshUI();
            UngroupCmd.RefreshUI();
        }
        /// <summary>
        /// The clicked item and panel are recorded on every open, even when this menu already holds
        /// the items. A WPF element can have only one logical parent, so the items are removed from
        /// the previous menu before they are inserted into a new one.
        /// </summary>
        private void _Install(ContextMenu target, RibbonItem itemClicked, RibbonPanel panelClicked)
        {
            mClickedItem = itemClicked;
            mClickedPanel = panelClicked;
            if (mLastInstalledContextMenu == target)
            {
                return;
            }
            if (_Load())
            {
                if (mLastInstalledContextMenu != null)
                {
                    _Uninstall(mLastInstalledContextMenu, mMenuItems);
                    mLastInstalledContextMenu = null;
                }
                _Install(target, mMenuItems);
                mLastInstalledContextMenu = target;
            }
        }
        /// <summary>
        /// Inserts the loaded items in order. A MenuItem whose Tag is a non-empty string goes right
        /// after the existing item whose CommandParameter text equals that Tag. Every other item,
        /// or one whose Tag finds no match, follows the previous insertion, starting at the top.
        /// Example: target [A with parameter "x", B with parameter "y"] and items [M1 tagged "y", a
        /// separator, M2] put M1 at index 2, the separator at 3 and M2 at 4.
        /// </summary>
        protected static void _Install(ContextMenu target, Array menuItems)
        {
            if (menuItems == null)
            {
                return;
            }
            int NextPosition = 0;
            foreach (object item in menuItems)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem == null)
                {
                    target.Items.Insert(NextPosition++, item);
                    continue;
                }
                string commandParameter = menuItem.Tag as string;
                if (!string.IsNullOrEmpty(commandParameter))
                {
                    int targetIndex = _FindMenuItemUsingCommandParameter(target.Items, commandParameter);
                    if (targetIndex >= 0)
                    {
                        NextPosition = targetIndex + 1;
                    }
                }
                target.Items.Insert(NextPosition++, item);
            }
        }
        protected void _Uninstall(ContextMenu target, Array menuItems)
        {
            if (menuItems == null)
            {
                return;
            }
            foreach (object item in menuItems)
            {
                target.Items.Remove(item);
            }
        }
        /// <summary>
        /// Returns the index of the first MenuItem whose CommandParameter, converted with ToString,
        /// equals the given text, or -1. Entries that are not MenuItems still count toward the
        /// index.
        /// </summary>
        private static int _FindMenuItemUsingCommandParameter(ItemCollection itemCollection, string commandParameter)
        {
            int i = 0;
            foreach (object obj in itemCollection)
            {
                MenuItem item = obj as MenuItem;
                if (item != null && item.CommandParameter != null && commandParameter == item.CommandParameter.ToString())
                {
                    return i;
                }
                i++;
            }
            return -1;
        }


        /// <summary>
        /// Read by the command classes to find what the menu was opened on. It is set only by
        /// _Install.
        /// </summary>
        public static RibbonItem ClickedItem
        {
            get { return FlowRibbonMenuExtender.mClickedItem; }
            
        }

        public static RibbonPanel ClickedPanel
        {
            get { return FlowRibbonMenuExtender.mClickedPanel; }
        }


        public RibbonMenuCmdBase RibbonAppearanceNormal { get; } = new RibbonAppearanceCmd(RibbonAppearance.Normal);

        public RibbonMenuCmdBase RibbonAppearanceTextOff { get; } = new RibbonAppearanceCmd(RibbonAppearance.TextOff);

        public RibbonMenuCmdBase RibbonAppearanceSmall { get; } = new RibbonAppearanceCmd(RibbonAppearance.Small);

        public RibbonMenuCmdBase RibbonAppearanceCompact { get; } = new RibbonAppearanceCmd(RibbonAppearance.Compact);

        public RibbonMenuCmdBase RibbonAppearanceLarge { get; } = new RibbonAppearanceCmd(RibbonAppearance.Large);

        public RibbonMenuCmdBase RibbonAppearanceResetRibbon { get; } = new RibbonResetCmd();

        public RibbonMenuCmdBase ExpandedToMainMoveCmd { get; } = new RibbonItemMoveCmd(mainItems: false, expandedItems: false);

        public RibbonMenuCmdBase MainToExpandedMoveCmd { get; } = new RibbonItemMoveCmd(mainItems: true, expandedItems: false);

        public RibbonMenuCmdBase GroupExpandedToMainMoveCmd { get; } = new RibbonItemMoveCmd(mainItems: false, expandedItems: true);

        public RibbonMenuCmdBase GroupMainToExpandedMoveCmd { get; } = new RibbonItemMoveCmd(mainItems: true, expandedItems: true);

        public RibbonMenuCmdBase MakeButtonSizeContainerCmd { get; } = new RibbonButtonResizeContainCmd();

        public RibbonMenuCmdBase MakeButtonSizeStandardCmd { get; } = new RibbonButtonResizeCmd(RibbonAppearance.Normal);

        public RibbonMenuCmdBase MakeButtonSizeLargeCmd { get; } = new RibbonButtonResizeCmd(RibbonAppearance.Large);

        /// <summary>
        /// Unlike the other commands, these two can be replaced through their setters, and
        /// _RefreshUI uses whichever instance is current.
        /// </summary>
        public RibbonMenuCmdBase GroupCmd { get; set; } = new RibbonGroupCmd(applyToGroupedItems: false);

        public RibbonMenuCmdBase UngroupCmd { get; set; } = new RibbonGroupCmd(applyToGroupedItems: true);
    }

}
