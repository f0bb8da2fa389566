// Stand-in for the CAD host's API: a transaction that keeps the document's properties as they were at its start and puts them back on Abort.
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class TransactionObject : Transaction
    {
        private readonly TransactionManagerObject m_manager;
        private readonly PropertySetsObject m_propertySets;
        private readonly List<XElement> m_before;

        internal TransactionObject(TransactionManagerObject manager, DocumentObject document, string displayName)
        {
            m_manager = manager;
            m_propertySets = (PropertySetsObject)document.PropertySets;
            m_before = m_propertySets.ToXml().ToList();
            DisplayName = displayName;
        }

        public string DisplayName { get; }
        public int Id { get; internal set; }
        public bool? Committed { get; private set; }

        public void End()
        {
            Close(true);
            m_manager.CommittedTransactions.Add(this);
        }

        public void Abort()
        {
            Close(false);
            // Only the property sets roll back here, while the host's Abort undoes every change
            // made in the transaction.
            m_propertySets.ReadFrom(m_before);
        }

        private void Close(bool committed)
        {
            if (Committed.HasValue)
            {
                throw new InvalidOperationException("The transaction '" + DisplayName + "' has already ended.");
            }
            Committed = committed;
            if (m_manager.CurrentTransaction == this)
            {
                m_manager.CurrentTransaction = null;
            }
        }
    }
}
