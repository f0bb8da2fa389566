// Stand-in for DevExpress WinForms (DevExpress.Utils): a drag about to start from a control with its items (a handler may cancel).
namespace DevExpress.Utils.DragDrop
{
    using System;

    public class BeginDragDropEventArgs : EventArgs
    {
        public BeginDragDropEventArgs(object source, object data)
        {
            Source = source;
            Data = data;
        }

        public object Source { get; }
        public object Data { get; }
        public bool Cancel { get; set; }
    }
}
