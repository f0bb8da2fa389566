using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace iLogic.Security
{
    /// <summary>A binding list that a grid sorts by a column (its property), either way.</summary>
    internal class SortableBindingList<T> : BindingList<T>
    {
        private bool m_sorted;
        private ListSortDirection m_direction;
        private PropertyDescriptor m_property;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IList<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => m_sorted;
        protected override ListSortDirection SortDirectionCore => m_direction;
        protected override PropertyDescriptor SortPropertyCore => m_property;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // OrderBy is stable, so rows with equal values keep their previous order. The column's
            // values must be comparable with each other, or sorting throws. Nulls come first when
            // ascending.
            var sorted = direction == ListSortDirection.Ascending
                ? Items.OrderBy(item => prop.GetValue(item)).ToList()
                : Items.OrderByDescending(item => prop.GetValue(item)).ToList();
            // Items is the inner list, so these writes raise no per-item events; the single Reset
            // below refreshes the grid once.
            Items.Clear();
            foreach (T item in sorted)
            {
                Items.Add(item);
            }
            m_sorted = true;
            m_direction = direction;
            m_property = prop;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Only the sort state is cleared; the rows stay in their last sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            m_sorted = false;
            m_property = null;
        }
    }
}
