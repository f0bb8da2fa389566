using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Converts device-independent pixels (1/96 inch) to the pixels of the screen a control is on.
    /// </summary>
    public class DpiConverter
    {
        private readonly float m_dpiX;
        private readonly float m_dpiY;

        public DpiConverter(Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                m_dpiX = graphics.DpiX;
                m_dpiY = graphics.DpiY;
            }
        }

        public int DipToPixelsInX(int dips)
        {
            return (int)(dips * m_dpiX / 96.0f);
        }

        public int DipToPixelsInY(int dips)
        {
            return (int)(dips * m_dpiY / 96.0f);
        }
    }
}
