using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A named view of the document: its name (edited in place while IsRenaming; the saved name stays until the
    /// rename is committed) and the camera it shows. IsContextItem marks the row a context menu is open on.
    /// </summary>
    public class ViewItem : ObservableObject
    {
        private string m_name;
        private bool m_isRenaming;
        private bool m_isContextItem;

        public ViewItem(string name, CameraSettings camera)
        {
            m_name = name;
            SavedName = name;
            Camera = camera;
        }

        internal string SavedName { get; set; }

        public CameraSettings Camera { get; set; }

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

        public bool IsContextItem
        {
            get { return m_isContextItem; }
            set { Set(ref m_isContextItem, value); }
        }
    }
}
