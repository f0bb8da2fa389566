// Stand-in for DevExpress WinForms (DevExpress.Utils): the bounds and state of an element a painter works on.
namespace DevExpress.Utils.Drawing
{
    using System.Drawing;

    public class ObjectInfoArgs
    {
        public ObjectInfoArgs()
        {
        }

        public ObjectInfoArgs(GraphicsCache cache, Rectangle bounds, ObjectState state)
        {
            Cache = cache;
            Bounds = bounds;
            State = state;
        }

        public GraphicsCache Cache { get; set; }
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }
}
