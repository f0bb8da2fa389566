/*
 * Gathers the coordinates where edges cross a chop line and returns them sorted, ascending or
 * descending; repeated values are kept, so equal crossings appear as often as they were added.
 */
using System.Collections.Generic;

namespace QuanoNia
{
    /// <summary>
    /// The coordinates where polygon edges cross a chop line, every crossing kept.
    /// </summary>
    internal class CrossingList
    {
        private readonly List<double> crossings = new List<double>();

        public void AddCrossing(double crossing)
        {
            crossings.Add(crossing);
        }

        public double[] GetAscendingCrossingArray()
        {
            // ToArray copies the list, so sorting leaves the stored order untouched and later
            // calls sort afresh.
            double[] array = crossings.ToArray();
            System.Array.Sort(array);
            return array;
        }

        public double[] GetDescendingCrossingArray()
        {
            // Reverses the sorted copy: crossings added as 3, 1, 2 sort to 1, 2, 3 and come back
            // as 3, 2, 1.
            double[] array = GetAscendingCrossingArray();
            System.Array.Reverse(array);
            return array;
        }
    }
}
