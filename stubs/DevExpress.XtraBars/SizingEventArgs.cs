// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a dock panel being resized to a new size (a handler may cancel).
namespace DevExpress.XtraBars.Docking
{
    using System;
    using System.Drawing;

    public class SizingEventArgs : EventArgs
    {
        public SizingEventArgs(DockPanel panel, Size newSize)
        {
            Panel = panel;
            NewSize = newSize;
        }

        public DockPanel Panel { get; }
        public Size NewSize { get; }
        public bool Cancel { get; set; }
    }
}
