namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// An item of a list that is renamed in place: Name is edited while IsRenaming; the saved name stays until the
    /// rename is committed, and comes back when it is not.
    /// </summary>
    public class RenamableItem : ObservableObject
    {
        private string m_name;
        private string m_savedName;
        private bool m_isRenaming;

        protected RenamableItem(string name)
        {
            m_name = name;
            m_savedName = name;
        }

        public string Name
        {
            get { return m_name; }
            set { Set(ref m_name, value); }
        }

        public bool IsRenaming
        {
            get { return m_isRenaming; }
            set { Set(ref m_isRenaming, value); }
        }

        /// <summary>Saves the typed name; an empty one is not taken, the saved name comes back.</summary>
        internal void CommitName()
        {
            if (string.IsNullOrWhiteSpace(Name))
                Name = m_savedName;
            else
                m_savedName = Name;
        }

        internal void RestoreName()
        {
            Name = m_savedName;
        }
    }
}
