// Stand-in for DevExpress WinForms (DevExpress.Utils): the tooltip being shown: its text and appearance.
namespace DevExpress.Utils
{
    using System;

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs(string toolTip, AppearanceObject appearance)
        {
            ToolTip = toolTip;
            Appearance = appearance;
        }

        public string ToolTip { get; set; }
        public AppearanceObject Appearance { get; }
    }
}
