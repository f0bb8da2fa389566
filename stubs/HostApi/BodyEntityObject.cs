// Stand-in for the CAD host's API: a face or an edge of a body: its kind, its body, its name within the body and its
// attribute sets (kept with the document); no geometry, so no surface or curve kind, no neighbours, loops or vertices.
namespace Inventor
{
    public class BodyEntityObject : Face, Edge
    {
        internal BodyEntityObject(SurfaceBody body, ObjectTypeEnum type, AttributeSetsObject attributeSets, int index = 0)
        {
            Parent = body;
            Type = type;
            AttributeSetsObject = attributeSets;
            InternalName = body.Name + (type == ObjectTypeEnum.kFaceObject ? ":Face" : ":Edge") + index;
        }

        public ObjectTypeEnum Type { get; }
        public SurfaceBody Parent { get; }
        public string InternalName { get; }
        internal AttributeSetsObject AttributeSetsObject { get; }
        public AttributeSets AttributeSets => AttributeSetsObject;
        public Asset Appearance { get; set; }
        public AppearanceSourceTypeEnum AppearanceSourceType => default(AppearanceSourceTypeEnum);
        public SurfaceTypeEnum SurfaceType => default(SurfaceTypeEnum);
        public CurveTypeEnum CurveType => default(CurveTypeEnum);
        public double Tolerance => 0;
        public Edges Edges => EmptyCollection.Instance;
        public Faces Faces => EmptyCollection.Instance;
        public Vertices Vertices => EmptyCollection.Instance;
        public EdgeLoops EdgeLoops => EmptyCollection.Instance;
    }
}
