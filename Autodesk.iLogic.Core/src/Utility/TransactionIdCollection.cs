namespace iLogic.InventorEvents
{
    using System.Collections.Generic;
    using Autodesk.iLogic.Core.InventorEvents;

    /// <summary>
    /// The ids of the host transactions that the core made.
    /// </summary>
    public class TransactionIdCollection
    {
        private readonly HashSet<int> m_ids = new HashSet<int>();

        public void Add(int id) => m_ids.Add(id);

        /// <summary>True when one of the core's transactions lies in the range that an undo or redo covered.</summary>
        public bool ContainsIdInRange(TransactionEventArgs range)
        {
            foreach (int id in m_ids)
                if (id >= range.FirstId && id <= range.LastId)
                    return true;
            return false;
        }
    }
}
