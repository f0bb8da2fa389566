using System.Linq;
using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>
    /// <see cref="UIMListViewGroupItem"/> is <see cref="UIMExpander"/> for <see cref="UIMGroupListView"/>.
    /// By design, this class contains <see cref="UIMListView.Items"/>,
    /// but doesn't used due to <see cref="UIMListViewUI"/> constrain.
    /// </summary>
    public class UIMListViewGroupItem : UIMExpander
    {
        /// <summary>
        /// <see cref="IsSelected"/>'s attached variable notification's property name.
        /// </summary>
        public const string IsSelectedPropertyName = "IsSelected";
        private bool _IsSelected = false;


        /// <summary>
        /// <see cref="SelectedItem"/>'s attached variable notification's property name.
        /// </summary>
        public const string SelectedItemPropertyName = "SelectedItem";
        private UIMItem _selectedItem = null;

        /// <summary>
        /// Returns the value of IsSelectable
        /// </summary>
        public bool IsSelectable { get; set; } = true;
       
        /// <summary>
        /// Gets and sets whether this group is selected.
        /// Return <c>true</c> if group is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    // Deselecting a group also drops its selected item, which deactivates that
                    // item.
                    if (_IsSelected == false)
                    {
                        SelectedItem = null;
                    }
                    _NotifyPropertyChanged(IsSelectedPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets and sets <see cref="UIMListViewItem"/> that is selected in this group.
        /// Only to be called internally by the parent <see cref="UIMListViewItem"/>'s
        /// settables.
        /// </summary>
        public UIMItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            internal set
            {
                if (_selectedItem != value)
                {
                    // Items that cannot be activated in their container are refused and the old
                    // selection is kept.
                    if ((value != null) && (value.IsActivatableInContainer == false))
                    {
                        //It is still possible for some controls to set SelectedItem to a 
                        //non-selectable item when it cannot help itself from doing so, such as when
                        //a selected item in this list view expands inside.
                        return;
                    }
                    // The old item is deactivated before the new one is activated, so at most one
                    // item in the group is active.
                    if (_selectedItem != null)
                    {
                        //Selected item may be null.
                        _selectedItem.SetIsActive(false);
                    }
                    _selectedItem = value;
                    if (_selectedItem != null)
                    {
                        _selectedItem.SetIsActive(true);
                    }
                    _NotifyPropertyChanged(SelectedItemPropertyName);
                }
            }
        }

        /// <summary>
        /// <see cref="UIMExpander.Dispose(bool)"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
			{
				// The group disposes its selected item as well.
				_selectedItem?.Dispose();
			}

            // call base
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set all item names of the group at once. Sets the corresponding columns
        /// of this group item.
        /// </summary>
        /// <param name="values">An array of name of this group's items, including columns on
        /// the left that this group spans over.</param>
        public void SetValues(string[] values)
		{
			// values must hold at least as many entries as the group has cells; a shorter array
			// throws.
			for (int i = 0; i < Items.Count; ++i)
			{
				// Requires the group to sit in a grouped list view, since the factory is read from
				// ParentList.
				Items[i].Text = ParentList.ItemFactory.GetMetaItemName(ParentList, values[i]);
			}
		}

		/// <summary>
		/// Get the parent list view.
		/// </summary>
		public UIMGroupListView ParentList
		{
			get
			{
				return Parent as UIMGroupListView;
			}
		}

		/// <summary>
		/// Get or set UserData.
		/// </summary>
		public ulong UserData { get; set; }
    }
}
