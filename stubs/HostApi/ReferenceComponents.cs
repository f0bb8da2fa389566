// Stand-in for the CAD host's API: the components a part references.
namespace Inventor
{
    public interface ReferenceComponents
    {
        ImportedComponents ImportedComponents { get; }
        DerivedPartComponents DerivedPartComponents { get; }
        DerivedAssemblyComponents DerivedAssemblyComponents { get; }
        iFeatureComponents iFeatureComponents { get; }
        ShrinkwrapComponents ShrinkwrapComponents { get; }
    }
}
