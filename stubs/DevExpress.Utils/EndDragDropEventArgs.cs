// Stand-in for DevExpress WinForms (DevExpress.Utils): a finished drag: what was dropped where, and how.
namespace DevExpress.Utils.DragDrop
{
    using System;

    public class EndDragDropEventArgs : EventArgs
    {
        internal EndDragDropEventArgs(object source, object target, object data, DragDropActions action, InsertType insertType)
        {
            Source = source;
            Target = target;
            Data = data;
            Action = action;
            InsertType = insertType;
        }

        public object Source { get; }
        public object Target { get; }
        public object Data { get; }
        public DragDropActions Action { get; }
        public InsertType InsertType { get; }
    }
}
