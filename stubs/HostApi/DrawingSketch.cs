// Stand-in for the CAD host's API: the sketch behind a drawing resource (its text boxes and images; no geometry).
namespace Inventor
{
    public interface DrawingSketch
    {
        TextBoxes TextBoxes { get; }
        SketchImages SketchImages { get; }
        string Name { get; }
        ObjectTypeEnum Type { get; }
        ConstraintStatusEnum ConstraintStatus { get; }
        SketchEntities SketchEntities { get; }
        DimensionConstraints DimensionConstraints { get; }
        GeometricConstraints GeometricConstraints { get; }
        bool Visible { get; }
    }
}
