// Stand-in for the CAD host's API: a drawing view object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingView
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        DrawingViewTypeEnum ViewType { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
    }
}
