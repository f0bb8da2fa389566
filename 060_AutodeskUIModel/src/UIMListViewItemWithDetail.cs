using System.Linq;
using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>
    /// A variation of <see cref="UIMListViewItem"/> with <see cref="UIMListViewComboItem.DropDown"/>.
    /// </summary>
    public class UIMListViewItemWithDetail : UIMListViewItem
    {
		/// <summary>
		/// <see cref="UIMListViewComboItem.IsExpanded"/>'s attached variable notification's property name.
		/// </summary>
		public const string IsExpandedPropertyName = "IsExpanded";
		/// <summary>
		/// Detail rows start expanded.
		/// </summary>
		private bool _IsExpanded = true;

		/// <summary>
		/// Determines whether the drop down of the combo box is current showing.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return _IsExpanded;
			}
			set
			{
				if (_IsExpanded != value)
				{
					_IsExpanded = value;
					_NotifyPropertyChanged(IsExpandedPropertyName);
				}
			}
		}

		/// <summary>
		/// <see cref="UIMListViewItem.Expandable"/>'s attached variable notification's property name.
		/// </summary>
		public const string ExpandablePropertyName = "Expandable";
		private bool _Expandable = false;

		/// <summary>
		/// Gets and sets whether or not this item has a drop down control. This value is computed
		/// by checking whether any of the detail items is visible.
		/// </summary>
		public bool Expandable
		{
			get
			{
				return _Expandable;
			}
			set
			{
				if (_Expandable != value)
				{
					_Expandable = value;
					_NotifyPropertyChanged(ExpandablePropertyName);
				}
			}
		}

		/// <summary>
		/// The property name of <see cref="ClickRowToExpand"/>.
		/// </summary>
		public const string ClickRowToExpandPropertyName = "ClickRowToExpand";
		private bool _ClickRowToExpand = false;

		/// <summary>
		/// Determines whether the combo box is expandable when clicking on a row rather
		/// than on the combo box itself. Default is false.
		/// </summary>
		public bool ClickRowToExpand
		{
			get
			{
				return _ClickRowToExpand;
			}
			set
			{
				if (_ClickRowToExpand != value)
				{
					_ClickRowToExpand = value;
					_NotifyPropertyChanged(ClickRowToExpandPropertyName);
				}
			}
		}

        public UIMListViewItemWithDetail()
            : base()
        {
            // Detail rows use the detail template instead of the default row template.
            Template = UITemplate.ListViewItemDetail;
        }

		/// <summary>
		/// Detail start index
		/// </summary>
		private int _detailStartIndex = -1;
		public int DetailStartIndex
		{
			get
			{
				return _detailStartIndex;
			}
			set
			{
				// Set this before DetailItems or RowItems is first read; both are cached on first
				// access and do not follow later changes.
				_detailStartIndex = value;
			}
		}

		/// <summary>
		/// Core property whenever activecolumn changes
		/// 
		/// </summary>
		public override int ActiveColumnIndex
		{
			set
			{
				base.ActiveColumnIndex = value;
                // With DetailStartIndex still -1, every column index, -1 included, counts as
                // editing the detail part.
                this.IsEditingDetailItem = (value >= DetailStartIndex);
			}
		}

		/// <summary>
		/// The IsEditingDetailItem property name.
		/// </summary>
		public const string IsEditingDetailItemPropertyName = "IsEditingDetailItem";

		/// <summary>
		/// Indicates whether the editing cell is the detail item. Will be true
		/// by default if the column is equal to the first column of the detail
		/// item list.
		/// </summary>
		private bool _isEditingDetailItem = false;

		public bool IsEditingDetailItem
		{
			get
			{
				return _isEditingDetailItem;
			}
			set
			{
				if (_isEditingDetailItem != value)
				{
					_isEditingDetailItem = value;
					_NotifyPropertyChanged(IsEditingDetailItemPropertyName);
				}
			}
		}

		/// <summary>
		/// Return item collection which contains the detail items
		/// </summary>
		public UIMItemCollection DetailItems
		{
			get
			{
				if (_detailItems == null)
				{
					// create detailItems collection
					_detailItems = new UIMItemCollection();
					// A start index of 0 or one at or past the end leaves DetailItems empty.
					if (DetailStartIndex > 0 && DetailStartIndex < Items.Count())
					{
						// add detail items from DetailStartIndex to end of Items
						for (int i = DetailStartIndex; i < Items.Count(); i++)
						{
							_detailItems.Add(Items[i]);
						}
					}
				}
				return _detailItems;
			}
		}

		/// <summary>
		/// Return item collection which contains the row items
		/// </summary>
		public UIMItemCollection RowItems
		{
			get
			{
				if (_rowItems == null)
				{
					// create rowItems collection
					_rowItems = new UIMItemCollection();
					// With DetailStartIndex at or below 0, or past Items.Count, RowItems stays
					// empty.
					for (int i = 0; i < DetailStartIndex && DetailStartIndex <= Items.Count(); i++)
					{
						_rowItems.Add(Items[i]);
					}
				}
				return _rowItems;
			}
		}

		private UIMItemCollection _detailItems;
		private UIMItemCollection _rowItems;

        /// <summary>
        /// The IndexOfLastVisibleDetailItem property name.
        /// </summary>
        public const string IndexOfLastVisibleDetailItemPropertyName = "IndexOfLastVisibleDetailItem";

        /// <summary>
        /// IndexOfLastVisibleDetailItem
        /// </summary>
        private int _IndexOfLastVisibleDetailItem = -1;

        /// <summary>
        /// IndexOfLastVisibleDetailItem
        /// </summary>
        public int IndexOfLastVisibleDetailItem
        {
            get
            {
                return _IndexOfLastVisibleDetailItem;
            }
            set
            {
                if (_IndexOfLastVisibleDetailItem != value)
                {
                    _IndexOfLastVisibleDetailItem = value;
                    _NotifyPropertyChanged(IndexOfLastVisibleDetailItemPropertyName);
                }
            }
        }

        /// <summary>
        /// Set Item visibility
        /// </summary>
        public override void ShowItem(int index, bool visible)
		{
			// Only rows with a detail start index may toggle cell visibility; the index is into
			// DataItems, not Items.
			if ((DetailStartIndex >= 0) && (index < DataItems.Count))
			{
				DataItems[index].Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
			}

            // Scans Items down to DetailStartIndex; if no such cell is visible, the previous last
            // visible index is kept.
            for (int i = Items.Count - 1; i >= DetailStartIndex && i >= 0; --i)
            {
                if (Items[i].Visibility == Visibility.Visible)
                {
                    IndexOfLastVisibleDetailItem = i;
                    break;
                }
            }
		}

		/// <summary>
		/// Updates expandable based on if any detail items are visible.
		/// </summary>
		public void UpdateExpandable()
        {
            // The row is expandable only while at least one detail cell is visible.
            foreach (var item in DetailItems)
            {
                if (item.Visibility == Visibility.Visible)
                {
                    this.Expandable = true;
                    return;
                }
            }
            this.Expandable = false;
        }
    }
}
