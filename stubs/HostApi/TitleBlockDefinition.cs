// Stand-in for the CAD host's API: a title block definition of a drawing, which can be copied into another drawing.
namespace Inventor
{
    public interface TitleBlockDefinition
    {
        string Name { get; }
        DrawingSketch Sketch { get; }
        TitleBlockDefinition CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting = false);
        ObjectTypeEnum Type { get; }
    }
}
