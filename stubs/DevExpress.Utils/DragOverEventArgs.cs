// Stand-in for DevExpress WinForms (DevExpress.Utils): a drag over a target at a screen point: the action and insert place a drop there would have; Default() works them out as the behaviour would, Handled keeps a handler's choice.
namespace DevExpress.Utils.DragDrop
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class DragOverEventArgs : EventArgs
    {
        private readonly DragDropSource m_source;

        internal DragOverEventArgs(DragDropSource source, object sourceControl, Control target, object data, Point location, DragDropActions action)
        {
            m_source = source;
            Source = sourceControl;
            Target = target;
            Data = data;
            Location = location;
            Action = action;
        }

        public object Source { get; }
        public object Target { get; }
        public object Data { get; }
        public Point Location { get; }
        public DragDropActions Action { get; set; }
        public InsertType InsertType { get; set; }
        public bool Handled { get; set; }

        public void Default()
        {
            var target = (Control)Target;
            InsertType = m_source.GetInsertType(target, target.PointToClient(Location));
            if (InsertType == InsertType.None)
            {
                Action = DragDropActions.None;
            }
        }
    }
}
