// Stand-in for the CAD host's API: a sketch object, with the members that the callers read.
namespace Inventor
{
    public interface Sketch
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        ConstraintStatusEnum ConstraintStatus { get; }
        SketchEntities SketchEntities { get; }
        DimensionConstraints DimensionConstraints { get; }
        GeometricConstraints GeometricConstraints { get; }
    }
}
