/*
 * Extends UIMListView with groups of rows. GroupItems lists the groups. CreateGroupItem builds a
 * new group by cloning the items of GroupDefinition, or with a lone expand button when no
 * definition is set. Selecting a group and activating a row item exclude each other, because each
 * path clears the other. ForEach also walks the definition and every visible group, and
 * context-menu commands report both the active row and a column or group-item index to the root.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMListView")]
    public class UIMGroupListView : UIMListView
    {
        /// <summary>
        /// Created on first request and then shared by every group at every level.
        /// </summary>
        private GroupStyle mStyle;

        private GroupStyleSelector _GroupStyleSelector;
        private List<UIMListViewGroupItem> _GroupItems;

        public const string SelectedGroupItemPropertyName = "SelectedGroupItem";
        private UIMListViewGroupItem _selectedGroupItem;
        public UIMGroupListView()
            : base()
        {
            Template = UITemplate.GroupListViewDefault;
            _GroupStyleSelector = ListViewGroupStyleSelector;
        }

        /// <summary>
        /// The group and level arguments are not read; per-group differences come from the
        /// container style selector attached to the shared style.
        /// </summary>
        public GroupStyle ListViewGroupStyleSelector(CollectionViewGroup group, int level)
        {
            if (mStyle == null)
            {
                mStyle = new GroupStyle();
                mStyle.ContainerStyleSelector = new UIMListViewGroupStyleSelector();
            }
            return mStyle;
        }

        public GroupStyleSelector GroupStyleSelector
        {
            get
            {
                return _GroupStyleSelector;
            }

            set
            {
                if (_GroupStyleSelector != value)
                {
                    _GroupStyleSelector = value;
                    _NotifyPropertyChanged(GroupStyleSelectorProperty);
                }
            }
        }

        public static string GroupStyleSelectorProperty = "GroupStyleSelector";

        /// <summary>
        /// Cloning each definition item gives every group its own instances instead of sharing the
        /// definition's. The new group points at this view as Parent but is not added to GroupItems
        /// here.
        /// </summary>
        public virtual UIMListViewGroupItem CreateGroupItem()
        {
            UIMListViewGroupItem groupItem = new UIMListViewGroupItem()
            {
                Id = "",
            };
            groupItem.Parent = this;
            if (GroupDefinition != null)
            {
                groupItem.IsExpanded = GroupDefinition.IsExpanded;
                groupItem.IsSelectable = GroupDefinition.IsSelectable;
                foreach(UIMItem item in GroupDefinition.Items)
                {
                    UIMItem newItem = item.Clone() as UIMItem;
                    groupItem.Items.Add(newItem);
                }
            }
            else
            {
                groupItem.Items.Add(new UIMListViewGroupExpandButton()
                {
                    Id = "",
                });
            }
            return groupItem;
        }

        /// <summary>
        /// Created lazily, so it is never null.
        /// </summary>
        public List<UIMListViewGroupItem> GroupItems
        {
            get
            {
                if (_GroupItems == null)
                {
                    _GroupItems = new List<UIMListViewGroupItem>();
                }
                return _GroupItems;
            }
        }

        /// <summary>
        /// Only the selected group is disposed by this override; other entries in GroupItems are
        /// not.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_selectedGroupItem != null)
                {
                    _selectedGroupItem.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public UIMListViewGroupItem SelectedGroupItem
        {
            get
            {
                return _selectedGroupItem;
            }

            // The old group is deselected first. A non-null group ends any in-progress edit and
            // clears the active row before it is marked selected. The change notification and the
            // ListViewSelectedGroupChanged event fire for null too, but nothing fires when the
            // value is unchanged.
            internal set
            {
                if (_selectedGroupItem != value)
                {
                    if (_selectedGroupItem != null)
                    {
                        _selectedGroupItem.IsSelected = false;
                    }
                    _selectedGroupItem = value;
                    if (value != null)
                    {
                        EndEdit();
                        ActiveItem = null;
                        value.IsSelected = true;
                    }
                    _NotifyPropertyChanged(SelectedGroupItemPropertyName);
                    root_Fire_NotifyEvent(EUIMNotifyCode.ListViewSelectedGroupChanged, null, null);
                }
            }
        }

        /// <summary>
        /// Activating a row item clears the group selection, so after this call at most one of the
        /// two is set.
        /// </summary>
        protected override void SetActiveItem(UIMListViewItem item)
        {
            base.SetActiveItem(item);
            if (item != null)
            {
                SelectedGroupItem = null;
            }
        }

        public override void SetActiveRow (int index)
        {
            // A negative index also clears the group selection before the base class handles it.
            if (index < 0)
            {
                SelectedGroupItem = null;
            }
            base.SetActiveRow(index);
        }

        // Defines the contents of a group. 
        public UIMListViewGroupItem GroupDefinition { get; set; }

        /// <summary>
        /// Items are visited in this order: the base items, then the definition's template items,
        /// then each group except invisible ones.
        /// </summary>
        public override void ForEach(Action<UIMItem> action)
        {
            base.ForEach(action);
            if (GroupDefinition != null)
            {
                foreach(UIMItem groupItem in GroupDefinition.Items)
                {
                    groupItem.ForEach(action);
                }
            }
            foreach (UIMListViewGroupItem groupItem in GroupItems)
            {
                if (groupItem is UIMInvisibleGroupItem)
                {
                    // do not traverse invisible group items
                    continue;
                }
                groupItem.ForEach(action);
            }
        }

        /// <summary>
        /// Does nothing when no group has this Id; otherwise only the first match is removed. Rows
        /// are scanned from the end so removing one does not shift rows not yet checked, and every
        /// row belonging to the group goes before the group itself. Each entry of Items is expected
        /// to be a UIMListViewItem.
        /// </summary>
        public void RemoveGroup (string groupId)
        {
            UIMListViewGroupItem item = GroupItems.Find(delegate(UIMListViewGroupItem g) { return g.Id == groupId; });
            if (item == null)
            {
                return;
            }

            for (int i = Items.Count - 1; i >= 0; i--)
            {
                var lvItem = Items[i] as UIMListViewItem;
                if (lvItem.Group == item)
                {
                    Items.Remove(lvItem);
                }
            }
            GroupItems.Remove(item);
        }

        public override void PostCreated()
        {
            base.PostCreated();
        }

        /// <summary>
        /// Reports the menu choice to the root. Value is the active row, and Parameter is the
        /// active column when a row is active, else the index of the selected group's selected item
        /// (-1 if it has none), else -1. For example, row 3 in column 2 gives 3 and 2.
        /// </summary>
        protected override void _MenuItemSelectedCmd(object parameter)
        {
            UIMContextMenuItem menuItem = parameter as UIMContextMenuItem;
            if (menuItem != null)
            {
                int groupItemIndex = -1;
                if (ActiveItemIndex >= 0)
                {
                    groupItemIndex = ActiveCol;
                }
                else if (SelectedGroupItem != null)
                {
                    groupItemIndex = SelectedGroupItem.Items.IndexOf(SelectedGroupItem.SelectedItem);

                }

                UIMNotifyEventParameterOutput<int, int> orderParam = new UIMNotifyEventParameterOutput<int, int>()
                {
                    Value = ActiveItemIndex,
                    Parameter = groupItemIndex
                };
                this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, this, menuItem, orderParam);
            }
        }
    }
}
