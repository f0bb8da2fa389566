/*
 * Keeps an ordered list of breadcrumb items with at most one active item, and keeps that choice
 * and each item's last-visible flag in step as items are created, destroyed, shown or hidden.
 * CreateItem and DestroyItem attach and detach handlers for each item's PropertyChanged and
 * PreviewItemNameChange. Every such change ends by asking each item to re-raise IsLastVisibleItem
 * and, where the count may change, raising VisibleItemCount. Setting ActiveItem raises
 * PreviewActiveItem first so a handler can veto the switch. Name-change previews from the active
 * item are passed on as PreviewActiveItemNameChange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMBreadCrumb")]
    public class UIMBreadCrumb : UIMComplexItem
    {
        public const string ActiveItemPropertyName = "ActiveItem";

        #region Variables
        private UIMBreadCrumbItem _ActiveItem = null;
        #endregion

        public UIMBreadCrumbItem CreateItem(string text)
        {
            return CreateItem(null, text, null);
        }

        public UIMBreadCrumbItem CreateItem(string id, string text, object tag)
        {
            UIMBreadCrumbItem newItem = new UIMBreadCrumbItem(this);
            newItem.Id = id;
            newItem.Text = text;
            newItem.Tag = tag;
            Items.Add(newItem);

            // Only the first item added becomes active; later items leave the current choice
            // alone, even when no item is active.
            if (Items.Count == 1)
            {
                ActiveItem = newItem;
            }
            // Adding an item can move the last visible position, and IsLastVisibleItem is computed
            // on read, so every item re-raises it.
            foreach(UIMBreadCrumbItem temp in Items) 
            {
                if (temp == null)
                {
                    continue;
                }
                temp.fire_IsLastVisibleItemChanged();
            }

            // These handlers are detached again only in DestroyItem.
            newItem.PropertyChanged += _Item_PropertyChanged;
            newItem.PreviewItemNameChange += Item_PreviewItemNameChange;
            _NotifyPropertyChanged(new[] { "VisibleItemCount" });
            return newItem;
        }

        private void Item_PreviewItemNameChange(object sender, UIMNotifyEventArgs e)
        {
            UIMBreadCrumbItem item = sender as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }

            // Only renames of the active item are relayed; renames of other items raise nothing on
            // the owner.
            if (item == ActiveItem && PreviewActiveItemNameChange != null)
            {
                PreviewActiveItemNameChange(this, e);
            }
        }

        private void _Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UIMBreadCrumbItem item = sender as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }

            if (e.PropertyName == UIMItem.VisibilityPropertyName)
            {
                // Example: with A active and B and C visible, hiding A makes B active; hiding
                // every item leaves ActiveItem null, and the next item made visible then becomes
                // active.
                if (ActiveItem == item && item.Visibility != Visibility.Visible)
                {
                    ActiveItem = Items.FirstOrDefault(x => x.Visibility == Visibility.Visible) as UIMBreadCrumbItem;
                }
                else if (ActiveItem == null && item.Visibility == Visibility.Visible)
                {
                    ActiveItem = item;                
                }
                
                foreach(UIMBreadCrumbItem temp in Items) 
                {
                    if (temp == null)
                    {
                        continue;
                    }
                    temp.fire_IsLastVisibleItemChanged();
                }
                _NotifyPropertyChanged(new[] { "VisibleItemCount" });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ActiveItem?.Dispose();
            }
            base.Dispose(disposing);
        }

        public void DestroyItem(UIMBreadCrumbItem item)
        {
            item.PropertyChanged -= _Item_PropertyChanged;
            item.PreviewItemNameChange -= Item_PreviewItemNameChange;
            Items.Remove(item);            
            // The item is removed before the new pick, so it cannot be chosen again; with no
            // visible item left, ActiveItem becomes null.
            if (_ActiveItem == null || _ActiveItem == item)
            {
                ActiveItem = Items.FirstOrDefault(x => x.Visibility == Visibility.Visible) as UIMBreadCrumbItem;
            }
            foreach(UIMBreadCrumbItem temp in Items) 
            {
                if (temp == null)
                {
                    continue;
                }
                temp.fire_IsLastVisibleItemChanged();
            }

            // A hidden item never counted toward VisibleItemCount, so removing it sends no notice.
            if (item.Visibility == Visibility.Visible)
            {
                _NotifyPropertyChanged(new[] { "VisibleItemCount" });
            }            
        }

        public int VisibleItemCount
        {
            get
            {
                return Items.Count(x => x.Visibility == Visibility.Visible);
            }
        }

        /// <summary>
        /// The ActiveItem setter resets this to true just before PreviewActiveItem; a handler sets
        /// it to false to veto the switch.
        /// </summary>
        public bool CanSwitchActiveItem
        {
            get;
            set;
        }

        public event EventHandler PreviewActiveItem;

        public event EventHandler<UIMNotifyEventArgs> PreviewActiveItemNameChange;

        public UIMBreadCrumbItem ActiveItem
        {
            get
            {
                return _ActiveItem;
            }
            set
            {
                // While PreviewActiveItem runs, ActiveItem already returns the new item; on a veto
                // the old value is put back and no change is raised. Example: switching from A to
                // B with a vetoing handler leaves A active and fires nothing.
                if (_ActiveItem != value)
                {
                    var oldItem = _ActiveItem;
                    _ActiveItem = value;
                    CanSwitchActiveItem = true;
                    PreviewActiveItem?.Invoke(this, null);
                    if (CanSwitchActiveItem)
                    {
                        if (oldItem != null)
                        {
                            oldItem.fire_IsActiveChanged();
                        }
                        if (_ActiveItem != null)
                        {
                            _ActiveItem.fire_IsActiveChanged();
                        }
                        _NotifyPropertyChanged(new[] { ActiveItemPropertyName });
                    }
                    else
                    {
                        _ActiveItem = oldItem;
                    }
                }
            }
        }
    }
}
