using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Positions are 1-based. Direction.FromEnd counts from the last item.
    /// </summary>
    public static class ListsRuntime
    {
        /// <summary>
        /// Checks that the list is not null and that the 1-based index is in range.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="index">Index.</param>
        private static void CheckList(object[] list, int index)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // Length + 1 is accepted so that Insert can append after the last item.
            if (index <= 0 || index > (list.Length + 1))
            {
                throw new ArgumentOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Determines whether the specified list is empty.
        /// </summary>
        /// <returns><c>true</c> if the specified list is empty; otherwise, <c>false</c>.</returns>
        /// <param name="list">List.</param>
        public static bool IsEmpty(object[] list)
        {
            // A null list counts as empty.
            return (list == null || list.Length == 0);
        }

        /// <summary>
        /// Removes the item at the given direction and index from the list.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="direction">Direction.</param>
        /// <param name="index">Index.</param>
        public static object Remove(ref object[] list,
                                  RuntimeUtils.Direction direction,
                                  int index, bool random = false)
        {

            CheckList(list, index);
            var listItems = new List<object>(list);

            if(random)
            {
                // In random mode, index and direction are ignored. Random.Next already returns a
                // 0-based index, so no decrement follows.
                index = RuntimeUtils.NextRandom(0, listItems.Count);
            }
            else
            {
                if (!Enum.IsDefined(typeof(RuntimeUtils.Direction), direction))
                {
                    throw new ArgumentOutOfRangeException("direction");
                }
                if (direction == RuntimeUtils.Direction.FromEnd)
                {
                    // FromEnd becomes a 1-based position from the start. Example: Length 5, index
                    // 1 gives 5, the last item; index 2 gives 4.
                    index = list.Length - (index - 1);
                }

                // Need a zero-based index for this operation, but 1-based for CheckList
                index--;
                
            }
            var itemToRemove = listItems[index];
            listItems.RemoveAt(index);
            // The caller's variable receives a new, shorter array.
            list = listItems.ToArray();
            return itemToRemove;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="list">List.</param>
        /// <param name="direction">Direction.</param>
        /// <param name="index">Position.</param>
        public static object GetItem(object[] list,
                                   RuntimeUtils.Direction direction,
                                   int index, bool random = false)
        {
            CheckList(list, index);

            if(random)
            {
                index = RuntimeUtils.NextRandom(0, list.Length);
                return list[index];
            }
            else
            {
                if (!Enum.IsDefined(typeof(RuntimeUtils.Direction), direction))
                {
                    throw new ArgumentOutOfRangeException("direction");
                }
                if (direction == RuntimeUtils.Direction.FromEnd)
                {
                    index = list.Length - (index - 1);
                }
                // Need a zero-based index for this operation, but 1-based for CheckList
                return list[(index - 1)];
            }
        }

        /// <summary>
        /// Inserts the item.
        /// </summary>
        /// <returns>The new list.</returns>
        /// <param name="list">List.</param>
        /// <param name="item">Item.</param>
        /// <param name="direction">Direction.</param>
        /// <param name="index">Position.</param>
        public static object[] Insert(ref object[] list,
                                  object item,
                                  RuntimeUtils.Direction direction,
                                  int index, bool random = false)
        {
            CheckList(list, index);

            if(random)
            {
                // The range 1..Length+1 lets a random insert also append.
                index = RuntimeUtils.NextRandom(1, list.Length+2);
                direction = RuntimeUtils.Direction.FromStart;
            }
            if (!Enum.IsDefined(typeof(RuntimeUtils.Direction), direction))
            {
                throw new ArgumentOutOfRangeException("direction");
            }
            if (direction == RuntimeUtils.Direction.FromEnd)
            {
                // The extra +1 makes FromEnd 1 mean after the last item. Example: Length 5, index
                // 1 gives 6 (append); index 2 gives 5 (before the last item).
                index = list.Length - (index - 1) + 1;
            }
            var listItems = new List<object>(list);
            // Need a zero-based index for this operation, but 1-based for CheckList
            listItems.Insert((index-1), item);
            list = listItems.ToArray();
            // The same new array is both stored through ref and returned.
            return list;
        }

        public static object[] SetItem(object[] list,
                                  object item,
                                  RuntimeUtils.Direction direction,
                                  int index, bool random = false)
        {
            CheckList(list, index);

            if(random)
            {
                index = RuntimeUtils.NextRandom(0, list.Length);
                // Writes into the caller's array in place and returns that same array.
                list[index] = item;
                return list;
            }
            else
            {
                if (!Enum.IsDefined(typeof(RuntimeUtils.Direction), direction))
                {
                    throw new ArgumentOutOfRangeException("direction");
                }
                if (direction == RuntimeUtils.Direction.FromEnd)
                {
                    index = list.Length - (index - 1);
                }
                // Need a zero-based index for this operation, but 1-based for CheckList
                list[(index - 1)] = item;
                return list;
            }
        }

        /// <summary>
        /// Sublist the specified list, startDir, startIndex, endDir and endIndex.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="startDir">Start dir.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="endDir">End dir.</param>
        /// <param name="endIndex">End index.</param>
        public static object[] SubList(object[] list,
                                       RuntimeUtils.Direction startDir,
                                       int startIndex,
                                       RuntimeUtils.Direction endDir,
                                       int endIndex, bool toLastItem = false)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (!Enum.IsDefined(typeof(RuntimeUtils
                       .Direction), startDir)) {
                throw new ArgumentOutOfRangeException("startDir");
            }

            if (!Enum.IsDefined(typeof(RuntimeUtils.Direction), endDir))
            {
                throw new ArgumentOutOfRangeException("endDir");
            }
            if (toLastItem)
            {
                endDir = RuntimeUtils.Direction.FromStart;
                // toLastItem overrides endDir and endIndex with the last position.
                endIndex = list.Length;
            }

            // Both ends are converted to 1-based positions from the start. Example: Length 6,
            // start FromStart 2, end FromEnd 1 gives end 6, so items 2 to 6 are taken.
            if(startDir == RuntimeUtils.Direction.FromStart && endDir == RuntimeUtils.Direction.FromEnd)
            {
                // Start from first in both cases, so just need to recalulate endIndex
                endIndex = list.Length - endIndex +1;
            }
            else if(startDir == RuntimeUtils.Direction.FromEnd && endDir == RuntimeUtils.Direction.FromStart)
            {
                // Start from last item, so just need to recalulate startIndex
                startIndex = list.Length - startIndex + 1;
            }
            else if(startDir == RuntimeUtils.Direction.FromEnd && endDir == RuntimeUtils.Direction.FromEnd)
            {
                // Need to recalulate both startIndex and endIndex
                startIndex = list.Length - startIndex  + 1;
                endIndex = list.Length - endIndex + 1;
            }

            var subList = new List<object>();
            // The range is inclusive. If start is after end, the result is empty.
            for (int i = startIndex-1; i < endIndex; i++)
            {
                subList.Add(list[i]);
            }
            return subList.ToArray();
        }

        /// <summary>
        /// Creates a single string out of all the string values in list.
        /// </summary>
        /// <param name="delimiter"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string Join(string delimiter, object[] input)
        {
            // Null items are joined as empty strings.
            if (input == null || input.Length == 0)
            {
                return string.Empty;
            }

            // Convert each object to its string representation
            IEnumerable<string> stringList = input.Select(obj => obj?.ToString() ?? string.Empty);

            // Perform the join operation
            return string.Join(delimiter, stringList);
        }

        public enum SortType {
            Numeric,
            Text,
            IgnoreCase
        }

        // Main list sorting method
        public static object[] ListSort(object[] list, SortType sortType, bool ascending = true) {
            // A null list makes the List constructor throw ArgumentNullException.
            var listItems = new List<object>(list);
            
            // Define the comparison function based on sort type
            Comparison<object> comparison;
            
            switch (sortType) {
                case SortType.Numeric:
                    comparison = (a, b) => {
                        // Try to convert both values to numbers for comparison
                        double numA = TryConvertToDouble(a);
                        double numB = TryConvertToDouble(b);
                        // Null and non-numeric values both compare as 0, so "abc" sorts as equal
                        // to 0.
                        return numA.CompareTo(numB);
                    };
                    break;
                    
                case SortType.Text:
                    comparison = (a, b) => {
                        string strA = a?.ToString();
                        string strB = b?.ToString();
                        // Ordinal order compares character codes, so "B" sorts before "a". A null
                        // item sorts before any string.
                        return string.Compare(strA, strB, StringComparison.Ordinal);
                    };
                    break;
                    
                case SortType.IgnoreCase:
                    comparison = (a, b) => {
                        string strA = a?.ToString();
                        string strB = b?.ToString();
                        return string.Compare(strA, strB, StringComparison.OrdinalIgnoreCase);
                    };
                    break;
                    
                default:
                    // List.Sort is not stable, so items that compare equal are not guaranteed to
                    // keep their order.
                    comparison = (a, b) => 0;
                    break;
            }
            
            // Sort ascending or descending
            if (!ascending) {
                var originalComparison = comparison;
                // Descending order swaps the arguments, so ties are treated the same as in
                // ascending order.
                comparison = (a, b) => originalComparison(b, a);
            }
            
            // Sort the list
            listItems.Sort(comparison);
            
            // Return as an array
            return listItems.ToArray();
        }
        
        // Copies the values of a list into a new array
        public static object[] ToArray(IList values) {
            if (values == null) {
                throw new ArgumentNullException("values");
            }
            
            object[] result = new object[values.Count];
            values.CopyTo(result, 0);
            return result;
        }
        
        // Helper method to convert object to double for numeric sorting
        private static double TryConvertToDouble(object obj) {
            if (obj == null) {
                return 0;
            }
            
            // If it's already a number, convert it directly
            if (obj is double) {
                // Only double and int are unboxed directly. Other numeric types go through
                // ToString and the invariant-culture parse below, where "." is the decimal
                // separator.
                return (double)obj;
            }
            else if (obj is int) {
                return (int)obj;
            }
            
            // Try to parse as a number
            double result;
            if (double.TryParse(obj.ToString(), System.Globalization.NumberStyles.Any, 
                               System.Globalization.CultureInfo.InvariantCulture, out result)) {
                return result;
            }
            
            // If conversion fails, return 0
            return 0;
        }
    }
}
