// Stand-in for the CAD host's API: what the MCP tools read of a drawing sketch: plain values; no entities or constraints.
namespace Inventor
{
    public partial class DrawingSketchObject
    {
        public ConstraintStatusEnum ConstraintStatus { get; set; }
        public DimensionConstraints DimensionConstraints { get; set; } = EmptyCollection.Instance;
        public GeometricConstraints GeometricConstraints { get; set; } = EmptyCollection.Instance;
        public string Name { get; set; }
        public SketchEntities SketchEntities { get; set; } = EmptyCollection.Instance;
        public ObjectTypeEnum Type { get; set; }
        public bool Visible { get; set; }
    }
}
