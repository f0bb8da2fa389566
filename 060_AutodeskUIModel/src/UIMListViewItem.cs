using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.UIModel.UIMBinding;

namespace Autodesk.UIModel
{
    /// <summary>
    /// <see cref="UIMItem"/> that represents a subset of <see cref="UIMListView"/>'s
    /// <see cref="UIMListView.Items"/>.
    /// Its <see cref="Items"/> correspond to the <see cref="UIMListView"/>'s 
    /// <see cref="UIMListView.Items"/>.
    /// </summary>
    public class UIMListViewItem : UIMComplexItem, ISearchTarget, ISearchContentProvider
    {

        /// <summary>
        /// <see cref="UIMListViewItem.Group"/>'s attached variable notification's property name.
        /// </summary>
        public const string GroupPropertyName = "Group";
		private UIMListViewGroupItem _Group = null;
        

        /// <summary>
        /// <see cref="UIMListView.IsActive"/>'s attached variable notification's property name.
        /// </summary>
        public const string IsActivePropertyName = "IsActive";
		private bool _IsActive = false;

        /// <summary>
        /// Whether this item's row is selected, i.e. has selection row state color.
        /// List view item is selected when this property is TRUE.
        /// </summary>
        public const string IsRowSelectedStatePropertyName = "IsRowSelectedState";
        private bool _IsRowSelectedState = false;

        /// <summary>
        /// Determines if this item can be deleted.
        /// </summary>
        public const string DeletablePropertyName = "Deletable";
        private bool _Deletable = true;

        /// <summary>
        /// Controls the visibility of the row splitter for this row.
        /// This overrides the Show Row Splitters option.
        /// </summary>
        public const string RowSplitterVisibilityPropertyName = "RowSplitterVisibility";
        private Visibility _RowSplitterVisibility = Visibility.Collapsed;

		public UIMListViewItem()
			: base()
		{
			// Rows are dynamic items; the template picks the default row look, and
			// VisibleEvenNoChild keeps an empty row shown.
			IsDynamic = true;
			Template = UITemplate.ListViewItemDefault;
			PropertyChanged += UIMListViewItem_PropertyChanged;
			VisibleEvenNoChild = true;
			// Each cell gets its handlers attached and detached as it enters or leaves Items, so a
			// removed cell no longer triggers resorting.
			_Items.CollectionChanged += _Items_CollectionChanged;
		}

		/// <summary>
		/// A Replace change carries both lists, so the new cell is hooked and the old one unhooked
		/// in the same call.
		/// </summary>
		private void _Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (UIMItem item in e.NewItems)
				{
					item.PropertyChanged += ChildPropertyChanged;
					item.NotifyEventFired += ChildNotifyEventFired;
				}
			}
			if (e.OldItems != null)
			{
				foreach (UIMItem item in e.OldItems)
				{
					item.PropertyChanged -= ChildPropertyChanged;
					item.NotifyEventFired -= ChildNotifyEventFired;
				}
			}
		}

        /// <summary>
        /// <see cref="ICollection{T}"/> of <see cref="UIMItem"/> that represents
        /// columns of list view.
        /// This collection may contain items that are not bound to their own columns.
        /// <seealso cref="UITarget">Value Projection</seealso>.
        /// </summary>
        public UIMItemCollection DataItems { get; protected set; }
        /// <summary>
        /// Must be called once the cells are in Items; DataItems is a snapshot and does not follow
        /// later changes to Items.
        /// </summary>
        public void SetupDataItemCollection()
        {
            // Row composers are flattened into their children, so a DataItems index can differ
            // from an Items index.
            DataItems = UIMColumnDefintionUtil.SetupDataItemCollection(Items);
        }

        /// <summary>
        /// <see cref="UIMItem.DisposeManagedResources"/>.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            PropertyChanged -= UIMListViewItem_PropertyChanged;
            base.DisposeManagedResources();
        }

        /// <summary>
        /// <see cref="ISearchContentProvider.YieldWeakContent"/>.
        /// </summary>
        public IEnumerable<string> YieldWeakContent()
        {
            // add item names as weak item
            foreach (var item in DataItems)
            {
                // Item names feed search as weak content; empty names are skipped so they never
                // match.
                if (string.IsNullOrEmpty(item.Id) == false)
                    yield return item.Id;
            }
        }

        /// <summary>
        /// <see cref="ISearchContentProvider.YieldStrongContent"/>.
        /// </summary>
        public IEnumerable<string> YieldStrongContent()
        {
            //add texts as strong content
            foreach (var item in DataItems)
            {
                // Cell texts feed search as strong content; empty texts are skipped.
                if (string.IsNullOrEmpty(item.Text) == false)
                    yield return item.Text;
            }
        }

        /// <summary>
        /// Handler of <see cref="PropertyChanged"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event argument.</param>
        void UIMListViewItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
			// Enabling or disabling the row pushes the same state down to every direct cell.
			if (e.PropertyName == IsEnabledPropertyName)
			{
				foreach (UIMItem item in Items)
				{
					item.IsEnabled = IsEnabled;
				}
			}
		}

		/// <summary>
		/// Commands from a row go to the owning list view when it is a command target; a parent of
		/// another type yields null.
		/// </summary>
		protected override UIMCmdTarget _GetCmdTargetOverride()
		{
			if (Parent != null)
			{
				return (Parent as UIMCmdTarget);
			}

			return base._GetCmdTargetOverride();
		}


		/// <summary>
		/// Handler of children's <see cref="PropertyChanged"/>.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event argument.</param>
		void ChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Cell changes only matter once the row sits in a list view; a detached row ignores
			// them.
			if (ParentList != null)
			{
				UIMItem item = sender as UIMItem;
				string resortKey = item.GetResortKey() as string;
				// The list resorts only when the changed property is the one the cell names as its
				// resort key.
				if ((resortKey != null) && (resortKey == e.PropertyName))
				{
					ParentList.ResortOnCellChange(item);
				}

				//
				// to update Expandable globally - for example if View/Model is bigger
				// than visible rows - then Visibility changes of out of sight items are not seen by the control
				//
				UIMListViewItemWithDetail listViewItemWithDetail = this as UIMListViewItemWithDetail;
				// A cell's visibility change can alter whether the detail part has anything to
				// show, so Expandable is recomputed here even for rows out of view.
				if (listViewItemWithDetail != null)
				{
					if (e.PropertyName.Equals(UIMItem.VisibilityPropertyName))
					{
						listViewItemWithDetail.UpdateExpandable();
					}
				}
			}
		}

		void ChildNotifyEventFired(object sender, UIMItem.NotifyEventFiredEventArgs e)
		{
			if (ParentList != null)
			{
				UIMItem item = sender as UIMItem;
				object resortKey = item.GetResortKey();

				// A resort key that is a notify code, not a property name, resorts the list when
				// that notification fires.
				if (resortKey is EUIMNotifyCode)
				{
					EUIMNotifyCode nResortKey = (EUIMNotifyCode)resortKey;
					//An event is getting fired.
					if (nResortKey == e.NotifyCode)
					{
						ParentList.ResortOnCellChange(item);
					}
				}
			}
		}

		/// <summary>
		/// Sets text of DataItem at index <c>i</c>.
		/// </summary>
		/// <param name="i">Index of DataItem.</param>
		/// <param name="value">Text to set.</param>
		public void SetItemText(int i, string value)
        {
			// Out-of-range indexes are ignored silently, matching GetItemText and GetItemState.
			if ((i < 0) || (i >= DataItems.Count))
			{
				return;
			}

			UIMItem item = DataItems[i];
			// Each cell type takes the text in its own form; the order of the checks decides which
			// branch a type matching several of them takes.
			if (item is UIMRvec rvec)
			{
				rvec.SetValueWithoutDelay(value);
			}
			else if (item is UIMSelector selector)
			{
				// Text that does not parse sets the selector to index 0.
				int.TryParse(value, out int index);
				selector.SelectedIndex = index;
			}
			else if (item is UIMCheckBox checkBox)
			{
				bool bValue = UIMItemBindingUtil.BooleanFromString(value);
				checkBox.IsChecked = bValue;
			}
			else if (item is UIMSelectButton selectButton)
			{
				// The passed in string value may start with a number
				// followed by more text; only the leading number is parsed.
				int nNumSelection = 0;
				// Only the text before the first space is parsed, so "3 items" gives 3; unparsable
				// text gives 0.
				int.TryParse(value.Split(' ')[0], out nNumSelection);
				selectButton.SelectionCount = nNumSelection;
			}
			else if (item is UIMLabel label)
			{
				// Label text is passed through the list's item factory, which needs ParentList to
				// be set.
				label.Text = ParentList.ItemFactory.GetMetaItemName(ParentList, value);
			}
			else if (item is UIMEditor editor)
			{
				editor.Value = value;
			}
			else
			{
				DataItems[i].Text = value;
			}
		}

		/// <summary>
		/// Sets error state of DataItem at index <c>i</c>.
		/// </summary>
		/// <param name="i">Index of DataItem.</param>
		/// <param name="bValid">State for <see cref="ErrorState"/> to set.</param>
		public void SetItemState(int i, bool bValid)
		{
			if ((i < 0) || (i >= DataItems.Count))
			{
				return;
			}

			UIMItem item = DataItems[i];
			// Select buttons never take an error state.
			if ((item != null) && !(item is UIMSelectButton))
			{
				item.ErrorState = bValid ? UIMErrorState.Normal : UIMErrorState.Error;
			}
		}

		/// <summary>
		/// Obtains error state of DataItem at index <c>i</c>.
		/// </summary>
		/// <param name="i">Index of DataItem.</param>
		/// <returns>Error state of the DataItem at index i.</returns> 
		public bool GetItemState(int i)
		{
			// Out-of-range indexes and null cells count as valid.
			if ((i < 0) || (i >= DataItems.Count))
			{
				return true;
			}

			var item = DataItems[i];
			// Only Normal counts as valid; any other error state returns false.
			return ((item == null) || (item.ErrorState == UIMErrorState.Normal)) ? true : false;
		}

		/// <summary>
		/// Returns text of <c>item</c>.
		/// </summary>
		/// <param name="item">Text to get.</param>
		/// <returns>The text of item.</returns>
		private string GetItemText(UIMItem item)
		{
			if (item is UIMRvec rvec)
			{
				return rvec.Value;
			}
			else if (item is UIMSelectButton selectButton)
			{
				// Select buttons and selectors report numbers, so the same text round-trips
				// through SetItemText.
				int selectionCount = selectButton.SelectionCount;
				return selectionCount.ToString();
			}
			else if (item is UIMSelector selector)
			{
				int selectedIndex = selector.SelectedIndex;
				return selectedIndex.ToString();
			}
			else if (item is UIMCheckBox checkBox)
			{
				var isChecked = checkBox.IsChecked;
				// IsChecked is read with .Value, so a checkbox whose IsChecked is null throws
				// here.
				return UIMItemBindingUtil.BooleanToString(isChecked.Value);
			}
			else if (item is UIMEditor editor)
			{
				return editor.Value;
			}
			else
			{
				return item.Text;
			}
		}

		/// <summary>
		/// Returns text of DataItem at index <c>i</c>.
		/// </summary>
		/// <param name="i">Index of DataItem.</param>
		/// <returns>The text of DataItem at index <c>i</c> or empty string when <c>i</c> is out of range.</returns>
		public string GetItemText(int i)
        {
			if ((i < 0) || (i >= DataItems.Count))
			{
				return "";
			}
			UIMItem item = DataItems[i];
			return GetItemText(item);
		}

		/// <summary>
		/// Returns index of a specified item.
		/// </summary>
		/// <param name="item">Item to get the index.</param>
		/// <returns>The index of the item or -1 if the item is not found.</returns> 
		public int GetItemIndex(UIMItem item)
		{
			return DataItems.IndexOf(item);
		}

		/// <summary>
		/// Sets <see cref="Group"/> of this <see cref="UIMListViewItem"/>, retrieving
		/// the group from the parent grouped list view.
		/// </summary>
		/// <remarks>
		/// Requires that the <see cref="ParentList"/> be
		/// a grouped list view or else results in a null group.
		/// If the specified groupId is not already in the list view's <see cref="UIMGroupListView.GroupItems"/>,
		/// this function also create a new group item and add it to the <see cref="UIMGroupListView.GroupItems"/>.
		/// </remarks>
		/// <param name="groupId">ID of the <see cref="UIMListViewGroupItem"/> to get.</param>
		/// <param name="values">Set of column text of the group item.</param>
		public void SetGroupValues(string groupId, string[] values)
        {
			// The group is cleared first, so a row outside a grouped list ends with a null group.
			_Group = null;
			if (ParentList == null)
				return;

			UIMGroupListView groupList = ParentList as UIMGroupListView;
			if (groupList == null)
				return;

			IList<UIMListViewGroupItem> groupItems = groupList.GroupItems;
			foreach (UIMListViewGroupItem test in groupItems)
			{
				// Group ids are matched without regard to case; the first match wins.
				if (String.Compare(test.Id, groupId, true) == 0)
				{
					_Group = test;
					break;
				}
			}

			if (_Group == null)
			{
				UIMListViewGroupItem newGroup;
				// An empty values array makes an invisible group, which has no column texts to
				// show.
				if (values.Length == 0)
				{
					newGroup = new UIMInvisibleGroupItem();
				}
				else
				{
					newGroup = groupList.CreateGroupItem();
				}
				newGroup.Id = groupId;
				// The new group is marked dynamic and added to the list before its persisted
				// state, such as expansion, is restored for this dialog.
				newGroup.IsDynamic = true;
				groupItems.Add(newGroup);
				_Group = newGroup;

				AdLoadPersistedUIStates loadPersist = new AdLoadPersistedUIStates();
				// Requires the row to have a root panel; GetRoot's result is used without a null
				// check.
				UIMCmdPanel rootItem = this.GetRoot();
                loadPersist.RestoreItem(rootItem.DialogName, newGroup);
			}
			// Both found and new groups get the values, so an existing group's texts are
			// overwritten by the last row that names it.
			_Group.SetValues(values);
			_NotifyPropertyChanged(GroupPropertyName);
		}

		/// <summary>
		/// Base rows have no detail part, so showing or hiding a cell does nothing here.
		/// </summary>
		public virtual void ShowItem(int index, bool visible)
		{
			return;
		}

		public UIMItem FindItemByDefItemId(string defItemId)
		{
			// Finds the per-row copy of a column-definition cell by its id prefix, the definition
			// id plus the connector.
			return this.FindItem((item) => { return UIMColumnDefintionUtil.MatchListViewItemId(defItemId, item.Id); });
		}

		/// <summary>
		/// Returns this item's parent list or null if this item does not have
		/// a parent list.
		/// </summary>
		public UIMListView ParentList
		{
			get
			{
				return (Parent as UIMListView);
			}
		}

		/// <summary>
		/// Gets and sets group.
		/// </summary>
		public UIMListViewGroupItem Group
		{
			get
			{
				return _Group;
			}
			set
			{
				_Group = value;
				_NotifyPropertyChanged(GroupPropertyName);
			}
		}
		/// <summary>
		/// <see cref="UIMItem.Dispose(bool)"/>.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The row only releases its reference; the group may be shared by other rows and
				// stays owned by the list's group collection.
				_Group = null;
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Gets and sets flag that indicates that item is active.
		/// <seecref="UIMListView.IsActive"/>.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				if (_IsActive != value)
				{
					_IsActive = value;
					// Activation registers the row as the list's active item; deactivation leaves
					// ActiveItem unchanged.
					if (ParentList != null)
					{
						if (value)
						{
							ParentList.ActiveItem = this;
						}
					}

                    // Row highlighting follows activation; IsRowSelectedState can still be set
                    // alone later.
                    IsRowSelectedState = _IsActive;
					_NotifyPropertyChanged(IsActivePropertyName);
				}
			}
		}

        /// <summary>
        /// Get or set IsRowSelectedState.
        /// </summary>
        public bool IsRowSelectedState
        {
            get
            {
                return _IsRowSelectedState;
            }
            set
            {
                if (_IsRowSelectedState != value)
                {
                    _IsRowSelectedState = value;
                    _NotifyPropertyChanged(IsRowSelectedStatePropertyName);
                }
            }
        }
		
		/// <summary>
		/// Gets and sets boolean for whether this item can be deleted.
		/// </summary>
		public bool Deletable
		{
			get
			{
				return _Deletable;
			}

			set
			{
				if (_Deletable != value)
				{
					_Deletable = value;
					_NotifyPropertyChanged(DeletablePropertyName);
				}
			}
		}

		/// <summary>
		/// Gets and sets row splitter visibility
		/// </summary>
		public Visibility RowSplitterVisibility
		{
			get
			{
				return _RowSplitterVisibility;
			}

			set
			{
				if (_RowSplitterVisibility != value)
				{
					_RowSplitterVisibility = value;
					_NotifyPropertyChanged(RowSplitterVisibilityPropertyName);
				}
			}
		}

		/// <summary>
		/// index of active column. -1 if none
		/// </summary>
		public const string ActiveColumnIndexPropertyName = "ActiveColumnIndex";
		/// <summary>
		/// -1 means no column is active.
		/// </summary>
		private int _activeColumnIndex = -1;

		/// <summary>
		/// index of active column. -1 if none
		/// </summary>
		public virtual int ActiveColumnIndex
		{
			get
			{
				return _activeColumnIndex;
			}
			set
			{
				if (_activeColumnIndex != value)
				{
					_activeColumnIndex = value;
					_NotifyPropertyChanged(ActiveColumnIndexPropertyName);
				}
			}
		}

		/// <summary>
		/// Get or set UserData.
		/// </summary>
		public ulong UserData { get; set; }


	}
}
