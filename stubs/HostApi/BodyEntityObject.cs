// Stand-in for the CAD host's API: a face or an edge of a body: its kind, its body and its attribute sets (kept with the document).
namespace Inventor
{
    public class BodyEntityObject : Face, Edge
    {
        internal BodyEntityObject(SurfaceBody body, ObjectTypeEnum type, AttributeSetsObject attributeSets)
        {
            Parent = body;
            Type = type;
            AttributeSetsObject = attributeSets;
        }

        public ObjectTypeEnum Type { get; }
        public SurfaceBody Parent { get; }
        internal AttributeSetsObject AttributeSetsObject { get; }
        public AttributeSets AttributeSets => AttributeSetsObject;
    }
}
