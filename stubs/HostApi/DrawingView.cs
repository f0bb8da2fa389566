// Stand-in for the CAD host's API: a drawing view object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingView
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        DrawingViewTypeEnum ViewType { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        Sheet Parent { get; }
        Point2d Center { get; }
        double Width { get; }
        double Height { get; }
        bool IsFlatPatternView { get; }
        bool IsUpdateComplete { get; }
    }
}
