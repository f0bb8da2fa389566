// Stand-in for the CAD host's API: a derived parameter table object, with the members that the callers read.
namespace Inventor
{
    public interface DerivedParameterTable
    {
        DerivedParameters DerivedParameters { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
    }
}
