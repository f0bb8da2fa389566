// Stand-in for the CAD host's API: one model state of a document.
namespace Inventor
{
    public interface ModelState
    {
        string Name { get; }
        ModelStateTypeEnum ModelStateType { get; }
        void Activate();
        object Document { get; }
        DocumentDescriptor SubstituteDocumentDescriptor { get; }
    }
}
