namespace iLogic.Utility
{
    using Inventor;

    /// <summary>
    /// A host transaction that is started only when it is needed (EnsureStarted) and only when the work is on a
    /// document's own data; End and Abort do nothing when it never started.
    /// </summary>
    public class ConditionalTransaction
    {
        private readonly Application m_app;
        private readonly Document m_doc;
        private readonly string m_displayName;
        private readonly bool m_condition;

        public ConditionalTransaction(Application app, Document doc, string displayName, bool condition)
        {
            m_app = app;
            m_doc = doc;
            m_displayName = displayName;
            m_condition = condition;
        }

        protected Transaction Transaction { get; private set; }

        /// <summary>The started transaction's id, 0 while none runs.</summary>
        public int Id => Transaction?.Id ?? 0;

        public virtual void EnsureStarted()
        {
            if (Transaction == null && m_condition && m_doc != null)
                Transaction = m_app.TransactionManager.StartTransaction((_Document)m_doc, m_displayName);
        }

        public void End()
        {
            Transaction?.End();
            Transaction = null;
        }

        public void Abort()
        {
            Transaction?.Abort();
            Transaction = null;
        }
    }
}
