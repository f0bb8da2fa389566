// Stand-in for the CAD host's API: a collection of reference components, with the members that the callers read.
namespace Inventor
{
    public interface ReferenceComponents : System.Collections.IEnumerable
    {
        DerivedPartComponents DerivedPartComponents { get; }
        DerivedAssemblyComponents DerivedAssemblyComponents { get; }
        ImportedComponents ImportedComponents { get; }
        iFeatureComponents iFeatureComponents { get; }
        ShrinkwrapComponents ShrinkwrapComponents { get; }
        int Count { get; }
    }
}
