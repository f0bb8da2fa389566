// Stand-in for the CAD host's API: a collection of derived assembly components, with the members that the callers read.
namespace Inventor
{
    public interface DerivedAssemblyComponents : System.Collections.IEnumerable
    {
        DerivedAssemblyDefinition CreateDefinition(string FullDocumentName);
        DerivedAssemblyComponent Add(DerivedAssemblyDefinition DerivedAssemblyDefinition);
    }
}
