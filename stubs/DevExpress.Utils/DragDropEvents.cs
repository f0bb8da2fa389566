// Stand-in for DevExpress WinForms (DevExpress.Utils): the events of the drag-and-drop behaviours that it is given to.
namespace DevExpress.Utils.DragDrop
{
    using System.ComponentModel;

    public class DragDropEvents : Component
    {
        public DragDropEvents()
        {
        }

        public DragDropEvents(IContainer container)
        {
            container.Add(this);
        }

        public event BeginDragDropEventHandler BeginDragDrop;
        public event DragOverEventHandler DragOver;
        public event EndDragDropEventHandler EndDragDrop;

        internal void OnBeginDragDrop(BeginDragDropEventArgs e) => BeginDragDrop?.Invoke(this, e);
        internal void OnDragOver(DragOverEventArgs e) => DragOver?.Invoke(this, e);
        internal void OnEndDragDrop(EndDragDropEventArgs e) => EndDragDrop?.Invoke(this, e);
    }
}
