// Stand-in for DevExpress WinForms (DevExpress.Utils): the control and mouse position asked about, and the tooltip a handler gives (none: no tooltip).
namespace DevExpress.Utils
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }
}
