// Stand-in for the ribbon control library: the brushes of a toolbar tray, kept as given.
using System.Windows.Media;

namespace Autodesk.Windows.ToolBars
{
    public class ToolBarTrayTheme
    {
        // Kept as objects, so that the class names no WPF type in its fields and loads under mono.
        private object m_activeBrush;
        private object m_inactiveBrush;

        public Brush ActiveBrush
        {
            get { return (Brush)m_activeBrush; }
            set { m_activeBrush = value; }
        }

        public Brush InactiveBrush
        {
            get { return (Brush)m_inactiveBrush; }
            set { m_inactiveBrush = value; }
        }
    }
}
