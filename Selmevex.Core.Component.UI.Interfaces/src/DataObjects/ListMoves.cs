using System.Collections.Generic;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    internal static class ListMoves
    {
        /// <summary>
        /// Moves an item dropped on a target to the target's place: after it when it comes from above, before it when
        /// it comes from below. False, and nothing moves, when either is not in the list (null: a drop off the items,
        /// or other data) or they are the same.
        /// </summary>
        internal static bool MoveOnto<T>(IList<T> list, T item, T target)
        {
            int from = list.IndexOf(item), to = list.IndexOf(target);
            if (from < 0 || to < 0 || from == to)
                return false;
            list.RemoveAt(from);
            list.Insert(to, item);
            return true;
        }
    }
}
