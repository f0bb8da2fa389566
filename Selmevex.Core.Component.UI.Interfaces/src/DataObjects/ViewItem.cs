using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A named view of the document: its name, renamed in place, and the camera it shows. IsContextItem marks the
    /// row a context menu is open on.
    /// </summary>
    public class ViewItem : RenamableItem
    {
        private bool m_isContextItem;

        public ViewItem(string name, CameraSettings camera)
            : base(name)
        {
            Camera = camera;
        }

        public CameraSettings Camera { get; set; }

        public bool IsContextItem
        {
            get { return m_isContextItem; }
            set { Set(ref m_isContextItem, value); }
        }
    }
}
