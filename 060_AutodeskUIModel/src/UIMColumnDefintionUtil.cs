using System;
using System.Linq;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Utility class to implement <see cref="UIMListViewColumnDefinition"/>.
    /// </summary>
    internal static class UIMColumnDefintionUtil
    {
		internal static UIMItemCollection SetupDataItemCollection(UIMItemCollection sourceItems)
		{
			UIMItemCollection dataItems = new UIMItemCollection();
			foreach (UIMItem item in sourceItems)
			{
				AddDataItem(dataItems, item);
			}
			return dataItems;
		}
		private static bool IsDataItem(this UIMItem item)
		{
			// Row composers only group other cells; every other item counts as a data item.
			return (item is UIMRowComposer) ? false : true;
		}

		private static void AddDataItem(UIMItemCollection dataItems, UIMItem item)
		{
			if (item.IsDataItem())
			{
				dataItems.Add(item);
			}
			else if (item is UIMComplexItem complexItem)
			{
				// Composers are walked recursively, so nested composers are flattened too.
				foreach (UIMItem child in complexItem.Items)
				{
					AddDataItem(dataItems, child);
				}
			}
		}

		private static readonly string _listViewItemIdConnector = "-_-";

		/// <summary>
		/// Create the list view item id for newly added list item.
		/// </summary>
		internal static string GenerateListViewItemId(string defItemId, int nRowId)
		{
			// For example, "col" and row 5 give "col-_-5".
			return defItemId + _listViewItemIdConnector + nRowId.ToString();
		}

		internal static bool MatchListViewItemId(string defItemId, string itemId)
		{
			// Matches by prefix; a definition id that itself contains the connector can match
			// other columns' ids.
			return itemId == null ? false : itemId.StartsWith(defItemId + _listViewItemIdConnector);
		}
	}

	/// <summary>
	/// Column width class
	/// </summary>
	internal class ListViewColumnWidth
	{
		/// <summary>
		/// The width state type
		/// </summary>
		public enum WidthState
		{
			/// <summary>
			/// The column is sized by ratio
			/// </summary>
			kRatio,
			/// <summary>
			/// The column is fixed size
			/// </summary>
			kFixed
		}
		/// <summary>
		/// String constructor to work with resource data
		/// </summary>
		/// <param name="str"></param>
		public ListViewColumnWidth(string str)
		{
			// An entry with '*' sizes by ratio; the state is set from it even though the variable
			// is named isFixed.
			bool isFixed = str.Contains('*');
			State = isFixed ? WidthState.kRatio : WidthState.kFixed;
			var parseStr = str.Trim('*');
			// A bare "*" has no number and gets the fixed column size as its width.
			if (parseStr.Length == 0)
			{
				Width = FIXED_COLUMN_SIZE;
			}
			else
			{
				// Hard coded in InvariantCulture. Expecting data values to be like '30,*,20,60.5',
				// or '20.3,*,30.4,*,10.2', etc...
				Width = Convert.ToDouble(parseStr, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Default min width
		/// </summary>
		public static int DEFAULT_MIN_COLUMN_WIDTH = 44;

		/// <summary>
		/// Fixed column size
		/// </summary>
		public static int FIXED_COLUMN_SIZE = 24;

		/// <summary>
		/// Default max width
		/// </summary>
		public static int DEFAULT_MAX_COLUMN_WIDTH = 10000;

		/// <summary>
		/// Column MinWidth
		/// </summary>
		public double MinWidth { get; set; } = DEFAULT_MIN_COLUMN_WIDTH;

		/// <summary>
		/// Column MaxWidth
		/// </summary>
		public double MaxWidth { get; set; } = DEFAULT_MAX_COLUMN_WIDTH;

		/// <summary>
		/// Width state property
		/// </summary>
		public WidthState State { get; set; }

        /// <summary>
        /// Determines if a column is fixed size
        /// </summary>
		public bool IsWidthFixed()
        {
            return State == WidthState.kFixed;
        }

        /// <summary>
        /// Column width. Width is in device independent pixels.
        /// </summary>
        public double Width { get; set; }
    }
}
