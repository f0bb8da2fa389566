using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Autodesk.UIModel.UIMBinding;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Listview column definition is a helper class for column-related configuration.
    /// </summary>
    public class UIMListViewColumnDefinition : UIMComplexItem
    {
		/// <summary>
		/// Gets and sets boolean value that determines if rows will be deletable by default.
		/// </summary>
		public bool RowsDeletableByDefault { get; set; } = false;
		
		/// <summary>
		/// Gets and sets boolean value that determines if rows are expandable to show more data by clicking on the row
		/// item.
		/// </summary>
		public bool ClickRowToExpand { get; set; } = false;

        /// <summary>
        /// Returns column count
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // Without a detail start, or with one past the end, every item is a column;
                // otherwise the items from the start index on are detail items.
                if ((DetailStartsIndex == -1) || (DetailStartsIndex > Items.Count))
                {
                    return Items.Count;
                }
                
                return DetailStartsIndex;
            }
        }

        /// <summary>
        /// Returns detail rows start index
        /// </summary>
        public int DetailStartsIndex { get; set; } = -1;

        /// <summary>
        /// ListViewColumnWidth List
        /// </summary>
        private List<ListViewColumnWidth> WidthList { get; set; } = new List<ListViewColumnWidth>();

		/// <summary>
		/// Gets the <see cref="UIMItemCollection"/> that aggregates 
		/// column header content or custom header content.
		/// </summary>
		public UIMItemCollection DataItems { get; private set; }

        /// <summary>
        /// Setup dataitem collection
        /// </summary>
        internal void SetupDataItemCollection()
        {
            DataItems = UIMColumnDefintionUtil.SetupDataItemCollection(Items);
        }

		/// <summary>
		/// Returns the minimum width of the specified column.
		/// </summary>
		/// <param name="column">Column index.</param>
		/// <returns>Min width.</returns>
		public double GetMinWidth(int column)
        {
			// Until one width is given per column, all columns fall back to the defaults.
			if (IsWidthDefined == false || column < 0 || column >= WidthList.Count)
			{
				return ListViewColumnWidth.DEFAULT_MIN_COLUMN_WIDTH;
			}

			return WidthList[column].MinWidth;
        }

		/// <summary>
		/// Returns the width of the specified column.
		/// </summary>
		/// <param name="column">Column index.</param>
		/// <returns>Column width.</returns>
		public double GetWidth(int column)
        {
			if (IsWidthDefined == false || column < 0 || column >= WidthList.Count)
			{
				return ListViewColumnWidth.FIXED_COLUMN_SIZE;
			}

			return WidthList[column].Width;
		}
        
		/// <summary>
		/// Returns the maximum width of the specified column.
		/// </summary>
		/// <param name="column">Column index.</param>
		/// <returns>Max width</returns>
		public double GetMaxWidth(int column)
        {
			if (IsWidthDefined == false || column < 0 || column >= WidthList.Count)
			{
				return ListViewColumnWidth.DEFAULT_MAX_COLUMN_WIDTH;
			}

			return WidthList[column].MaxWidth;
        }

        /// <summary>
        /// Returns whether widths are defined.
        /// </summary>
        public bool IsWidthDefined
        {
            get
            {
                // Widths count only when their number equals ColumnCount; a list with one width
                // too many or too few is ignored.
                return WidthList.Count == ColumnCount;
            }
        }
        
        /// <summary>
        /// Returns if the last column of the listview is fixed.
        /// </summary>
        public bool IsLastColumnFixed
        {
            get
            {
                return IsWidthFixed(ColumnCount - 1);
            }
        }

        /// <summary>
        /// Sets the widths of the columns from a comma-separated list.
        /// </summary>
        public string DefaultWidth
        {
            private get
            {
                return WidthList.ToString();
            }
            set 
            {
                // Each comma-separated entry replaces the whole list, e.g. "30,*,20" gives three
                // widths.
                var v = value.Split(',');
                WidthList.Clear();
                foreach (var str in v)
                {
                    WidthList.Add(new ListViewColumnWidth(str));
                }
            }
        }
        
		/// <summary>
		/// Sets the minwidths of the corresponding columns from a comma-separated list.
		/// </summary>
		public string MinWidth
        {
            set
            {
                // Only process when width list is defined.
                if (WidthList.Count > 0)
                {
                    // Entries map to columns by position; empty or "*" entries keep their
                    // defaults, and an entry past the width list throws.
                    var values = value.Split(',');
                    // Assign the specified defintion specified number of times.
                    for (int i = 0; i < values.Length; ++i)
                    {
                        var str = values[i];
                        if (str.Length > 0 && str != "*")
                        {
                            WidthList[i].MinWidth = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }
        
		/// <summary>
		/// Sets the maxwidths of the corresponding columns from a comma-separated list.
		/// </summary>
		public string MaxWidth
        {
            set 
            {
                // Only process when width list is defined.
                if (WidthList.Count > 0)
                {
                    // Entries map to columns by position; empty or "*" entries keep their
                    // defaults, and an entry past the width list throws.
                    var values = value.Split(',');
                    // Assign the specified defintion specified number of times.
                    for (int i = 0; i < values.Length; ++i)
                    {
                        var str = values[i];
                        if (str.Length > 0 && str != "*")
                        {
                            WidthList[i].MaxWidth = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }
        
		/// <summary>
		/// Returns if column at specified index is fixed.
		/// </summary>
		/// <param name="index">Column index.</param>
		/// <returns>True if column at specified index is fixed, false if not.</returns>
		public bool IsWidthFixed(int index)
        {
            if ((index < 0) || (index >= ColumnCount))
            {
                return false;
            }

            var item = Items[index];

            // Use default if width is not sent.
            if (IsWidthDefined == false)
            {
                // Without widths, only plain buttons (an exact type match, not subclasses) count
                // as fixed.
                return item.GetType() == typeof(UIMButton);
            }
            return WidthList[index].IsWidthFixed();
        }
        
		/// <summary>
		/// Returns the size of the column when fixed, -1 if not fixed
		/// </summary>
		/// <param name="index">Column index.</param>
		/// <returns>the size of column at specified index if it's fixed, -1 otherwise.</returns>
		public double GetFixedWidth(int index)
        {
            if (IsWidthFixed(index) == false)
			{
				return -1;
			}

            // Return default fixed size if widths are not defined.
            if(!IsWidthDefined)
			{
				return ListViewColumnWidth.FIXED_COLUMN_SIZE;
			}

            return WidthList[index].Width;
        }
        
		/// <summary>
		/// Returns if a specified column is visible.
		/// </summary>
		/// <param name="index">Column index.</param>
		/// <returns>True if visible.</returns>
		public bool IsColumnVisible(int index)
        {
            if ((index < 0) || (index >= Items.Count))
            {
                return false;
            }

            var item = Items[index];
            return item.Visibility == Visibility.Visible;
        }

		/// <summary>
		/// Gets whether sort button shows in <paramref name="item"/>'s column header. 
		/// </summary>
		/// <param name="item">Column item.</param>
		/// <returns>True if sort button shows in column header.</returns>
		public static bool GetShowSortButton(UIMItem item)
		{
			// A missing attached value reads as false.
			object value = item.GetValue("ShowSortButton");
			if (value == null)
			{
				return false;
			}
			else
			{
				// A stored value must be a bool, or the cast throws.
				return (bool)value;
			}
		}

		/// <summary>
		/// Sets value to attached variable specified by <see cref="GetShowSortButton"/>.
		/// </summary>
		/// <param name="item">Column item.</param>
		/// <param name="bShow">True if sort button shows in column header, false otherwise.</param>
		public static void SetShowSortButton(UIMItem item, bool bShow)
		{
			item.SetValue("ShowSortButton", bShow);
		}

		/// <summary>
		/// Gets <see cref="ListViewSortMethod"/> assigned to <paramref name="item"/>.
		/// </summary>
		/// <param name="item">Column item.</param>
		/// <returns>The sorting method assigned to the column.</returns>
		public static ListViewSortMethod GetSortMethod(UIMItem item)
		{
			// A null result means the column sorts with the cell's own CompareTo.
			return item.GetValue("SortMethod") as ListViewSortMethod;
		}

		/// <summary>
		/// Sets <see cref="ListViewSortMethod"/> to <paramref name="item"/>.
		/// </summary>
		/// <param name="item">Colulmn item.</param>
		/// <param name="method">Sorting method to apply to the column.</param>
		public static void SetSortMethod(UIMItem item, ListViewSortMethod method)
		{
			item.SetValue("SortMethod", method);
		}

		[TypeConverter(typeof(SortedByDefaultInfoTypeConverter))]
		public class SortedByDefaultInfo
		{
			public UIMListViewColumnDefinition.SortDesc.EOrder Order;
			public int Priority;
		}

		public class SortedByDefaultInfoTypeConverter : TypeConverter
		{
			// Override the CanConvertFrom method of TypeConverter.
			// The ITypeDescriptorContext interface provides the context for the
			// conversion. Typically, this interface is used at design time to 
			// provide information about the design-time container.
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, sourceType);
			}

			// Overrides the ConvertFrom method of TypeConverter.
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is string v)
				{
					string[] str = v.Split(',');
                    if (str.Length == 2)
                    {
                        if (int.TryParse(str[1], out int priority))
                        {
                            // Any order word other than "Ascending" gives Descending; text in
                            // another form falls to the base converter, which throws.
                            var order = (str[0] == "Ascending") ? SortDesc.EOrder.Ascending : SortDesc.EOrder.Descending;
                            return new SortedByDefaultInfo { Order = order, Priority = priority };
                        }
                    }
				}
                
                return base.ConvertFrom(context, culture, value);
			}
		}

		/// <summary>
		/// Gets SortedByDefaultInfo.
		/// </summary>
		public static SortedByDefaultInfo GetSorted(UIMItem item)
		{
			return item.GetValue("Sorted") as SortedByDefaultInfo;
		}

		/// <summary>
		/// Sets SortedByDefaultInfo.
		/// </summary>
		public static void SetSorted(UIMItem item, SortedByDefaultInfo sorted)
		{
			item.SetValue("Sorted", sorted);
		}

		/// <summary>
		/// Gets ShowSplitter.
		/// </summary>
		public static bool GetShowSplitter(UIMItem item)
		{
			object value = item.GetValue("ShowSplitter");
			if (value == null)
			{
				return false;
			}
			else
			{
				return (bool)value;
			}
		}

		/// <summary>
		/// Sets ShowSplitter.
		/// </summary>
		public static void SetShowSplitter(UIMItem item, bool sorted)
		{
			item.SetValue("ShowSplitter", sorted);
		}

		/// <summary>
		/// Gets ActivatesRow.
		/// </summary>
		public static bool GetActivatesRow(UIMItem item)
		{
			object value = item.GetValue("ActivatesRow");
			if (value == null)
			{
				// Unlike the other flags, ActivatesRow defaults to true when it has not been set.
				return true;
			}
			else
			{
				return (bool)value;
			}
		}

		/// <summary>
		/// Sets ActivatesRow.
		/// </summary>
		public static void SetActivatesRow(UIMItem item, bool activatesRow)
		{
			item.SetValue("ActivatesRow", activatesRow);
		}

		/// <summary>
		/// Gets HeaderItemOverride.
		/// </summary>
		public static UIMItem GetHeaderItemOverride(UIMItem item)
		{
			return item.GetValue("HeaderItemOverride") as UIMItem;
		}

		/// <summary>
		/// Sets HeaderItemOverride.
		/// </summary>
		public static void SetHeaderItemOverride(UIMItem item, UIMItem headerItem)
		{
			item.SetValue("HeaderItemOverride", headerItem);
		}

		/// <summary>
		/// Descs of columns that are currently marked sorted.
		/// </summary>
		public List<UIMListViewColumnDefinition.SortDesc> CurrentSortDescs { get; private set; } = new List<UIMListViewColumnDefinition.SortDesc>();

		/// <summary>
		/// Starts sorting listview.
		/// </summary>
		/// <param name="sortDescs">List of sorting order descriptions</param>
		/// <returns>Comparison delegate.</returns>
		public Comparison<UIMListViewItem> EnableSorting(List<UIMListViewColumnDefinition.SortDesc> sortDescs)
        {
            // Keeps the caller's list itself, so ClearSorting empties that list.
            CurrentSortDescs = sortDescs;

            return GetCurrentSortComparison();
        }

        public void ClearSorting()
        {
            CurrentSortDescs.Clear();
        }

		/// <summary>
		/// Sets column specified by <paramref name="column"/> with <paramref name="customSorting"/>.
		/// </summary>
		/// <param name="column">Column index.</param>
		/// <param name="customSorting">True to use custom sorting, false to use default sorting order.</param>
		/// <returns>True if <paramref name="column"/> was legit.</returns>
		public bool SetCustomSorting(int column, bool customSorting)
		{
			if ((column < 0) || (column >= Items.Count))
			{
				return false;
			}

			if (customSorting)
			{
				// A column set to custom sorting compares through the list's callback event
				// instead of the cells.
				SetSortMethod(Items[column], CallbackSortMethod);
			}
			else
			{
				SetSortMethod(Items[column], null);
			}

			return true;
		}

        private Comparison<UIMListViewItem> GetCurrentSortComparison()
        {
            // A null comparison means no sort is active.
            if ((CurrentSortDescs == null) || (CurrentSortDescs.Count == 0))
            {
                return null;
            }

            return (a, b) =>
            {
                int result = 0;

                foreach (var sd in CurrentSortDescs)
                {
                    // SortDesc.Column indexes each row's Items directly, not DataItems.
                    var item1 = a.Items[sd.Column];
                    var item2 = b.Items[sd.Column];

                    // Descending swaps the operands so every comparer stays ascending-only.
                    if (sd.Order == SortDesc.EOrder.Descending)
                    {
                        var temp = item1;
                        item1 = item2;
                        item2 = temp;
                    }

                    var sortMethod = GetSortMethod(Items[sd.Column]);
					// Earlier descriptions take priority; later ones only break ties.
					result = (sortMethod != null) ? sortMethod(sd.Column, item1, item2) : item1.CompareTo(item2);
                    if (result != 0)
                    {
                        break;
                    }
                }

                // Full ties fall back to current position, reversed when the last description is
                // descending, so equal rows keep a fixed order.
                if (result == 0)
                {
                    if (CurrentSortDescs[CurrentSortDescs.Count - 1].Order == SortDesc.EOrder.Ascending)
                    {
                        // IndexOf scans the list, so each tied comparison costs time linear in the
                        // row count.
                        return Parent.Items.IndexOf(a).CompareTo(Parent.Items.IndexOf(b));
                    }
                    else
                    {
                        return Parent.Items.IndexOf(b).CompareTo(Parent.Items.IndexOf(a));
                    }
                }

                return result;
            };
        }

        public class SortDesc
        {
            public enum EOrder
            {
                Ascending = 0,
                Descending,
            }

            public int Column;
            public EOrder Order;

            public SortDesc(int column, EOrder order)
            {
                Column = column;
                Order = order;
            }
        }
        
		/// <summary>
		/// Event data associated with <see cref="UIMListView.ListViewSortCallbackEvent"/>.
		/// </summary>
		public SortCallbackEventData m_SortCallbackEventData;

        public ListViewSortMethod CallbackSortMethod
        {
            get
            {
                // Compares cells by the index of their parent rows in the list, then asks the
                // handler through a notify event.
                return (column, item1, item2) =>
                {
                    // Note compare items using their parent since UIMListViewItemBinding is used.
                    int index1 = item1.Parent.Parent.Items.IndexOf(item1.Parent);
                    // Both rows are looked up in item1's list, so both cells must belong to the
                    // same list view.
                    int index2 = item1.Parent.Parent.Items.IndexOf(item2.Parent);
                    var sortCallbackEvent = new SortCallbackEventData { Column = column, Row1 = index1, Row2 = index2 };
                    // The handler writes CompareResult into this shared field while the event
                    // runs; the field is cleared afterwards, so nested sorts can't share it.
                    m_SortCallbackEventData = sortCallbackEvent;
                    Parent.root_Fire_NotifyEvent(EUIMNotifyCode.ListViewSortCallback, null, null);
                    // A handler that leaves CompareResult unset returns 0, treating the rows as
                    // equal.
                    int result = m_SortCallbackEventData.CompareResult;
                    m_SortCallbackEventData = null;
                    return result;
                };
            }
        }

        public class SortCallbackEventData
        {
            /// <summary>
            /// Negative, zero or positive, like Comparison results; -1 in the index fields means
            /// unset.
            /// </summary>
            public int CompareResult;
            public int Column = -1;
            public int Row1 = -1;
            public int Row2 = -1;
        }
    }
}
