// Stand-in for DevExpress WinForms (DevExpress.Utils): mouse arguments that a handler can mark as handled.
namespace DevExpress.Utils
{
    using System.Windows.Forms;

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta)
        {
        }

        public bool Handled { get; set; }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
}
