// Stand-in for the CAD host's API: a work point made here, at a fixed point.
namespace Inventor
{
    public partial class WorkPointObject : WorkPoint
    {
        internal WorkPointObject(string name, Point point)
        {
            Name = name;
            Point = point;
        }

        public string Name { get; }
        public Point Point { get; }
        public ObjectTypeEnum Type => ObjectTypeEnum.kWorkPointObject;
    }
}
