// Stand-in for the ribbon control library: a button, its image beside or above its text.
using System.Windows.Controls;

namespace Autodesk.Windows
{
    public class RibbonButton : RibbonCommandItem
    {
        // Kept as a number, so that the item model holds no WPF type and loads under mono.
        private int m_orientation;

        public Orientation Orientation
        {
            get { return (Orientation)m_orientation; }
            set { m_orientation = (int)value; }
        }
    }
}
