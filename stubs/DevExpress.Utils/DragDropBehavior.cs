// Stand-in for DevExpress WinForms (DevExpress.Utils): drag and drop between the controls it is attached to: a drag starts when the mouse moves with the button down; the events decide and the source kind moves the items.
namespace DevExpress.Utils.DragDrop
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils.Behaviors;

    public class DragDropBehavior : Behavior
    {
        private readonly DragDropSource m_source;
        private readonly bool m_allowDrop;
        private readonly DragDropEvents m_events;
        private Point m_downAt;
        private DragOverEventArgs m_lastOver;

        private DragDropBehavior(DragDropSource source, bool allowDrop, DragDropEvents events)
        {
            m_source = source;
            m_allowDrop = allowDrop;
            m_events = events;
        }

        /// <summary>A behaviour for controls of the source kind (a <see cref="DragDropSource"/> type); the preview and insert indicator are not drawn here.</summary>
        public static Behavior Create(Type sourceType, bool previewVisible, bool insertIndicatorVisible, bool allowDrop, bool allowDragToOtherControls, DragDropEvents events) =>
            new DragDropBehavior((DragDropSource)Activator.CreateInstance(sourceType), allowDrop, events);

        protected internal override void Attach(Control control)
        {
            control.AllowDrop = m_allowDrop;
            control.MouseDown += (sender, e) => m_downAt = e.Location;
            control.MouseMove += (sender, e) => StartDrag(control, e);
            control.DragOver += (sender, e) => Over(control, e);
            control.DragDrop += (sender, e) => Drop(control, e);
        }

        private void StartDrag(Control control, MouseEventArgs e)
        {
            Size drag = SystemInformation.DragSize;
            if (e.Button != MouseButtons.Left || (Math.Abs(e.X - m_downAt.X) < drag.Width && Math.Abs(e.Y - m_downAt.Y) < drag.Height))
            {
                return;
            }
            object data = m_source.GetData(control);
            if (data == null)
            {
                return;
            }
            var begin = new BeginDragDropEventArgs(control, data);
            m_events?.OnBeginDragDrop(begin);
            if (!begin.Cancel)
            {
                control.DoDragDrop(new Payload(control, data, this), DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        private void Over(Control target, DragEventArgs e)
        {
            if (!(e.Data.GetData(typeof(Payload)) is Payload payload) || payload.Behavior != this)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            var action = (e.KeyState & 8) != 0 ? DragDropActions.Copy : DragDropActions.Move;
            var over = new DragOverEventArgs(m_source, payload.Source, target, payload.Data, new Point(e.X, e.Y), action);
            m_events?.OnDragOver(over);
            if (!over.Handled)
            {
                over.Default();
            }
            m_lastOver = over;
            e.Effect = over.Action == DragDropActions.Copy ? DragDropEffects.Copy : over.Action == DragDropActions.Move ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void Drop(Control target, DragEventArgs e)
        {
            DragOverEventArgs over = m_lastOver;
            m_lastOver = null;
            if (over == null || over.Target != target)
            {
                return;
            }
            if (over.Action != DragDropActions.None && over.InsertType != InsertType.None)
            {
                m_source.Drop(target, over.Data, target.PointToClient(over.Location), over.InsertType, over.Action);
            }
            m_events?.OnEndDragDrop(new EndDragDropEventArgs(over.Source, target, over.Data, over.Action, over.InsertType));
        }

        private sealed class Payload
        {
            internal Payload(Control source, object data, DragDropBehavior behavior)
            {
                Source = source;
                Data = data;
                Behavior = behavior;
            }

            internal Control Source { get; }
            internal object Data { get; }
            internal DragDropBehavior Behavior { get; }
        }
    }
}
