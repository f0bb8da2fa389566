// Stand-in for the CAD host's API: a part's derived, iFeature and shrinkwrap components: none.
namespace Inventor
{
    public partial class ReferenceComponentsObject
    {
        public DerivedPartComponents DerivedPartComponents => EmptyCollection.Instance;
        public DerivedAssemblyComponents DerivedAssemblyComponents => EmptyCollection.Instance;
        public iFeatureComponents iFeatureComponents => EmptyCollection.Instance;
        public ShrinkwrapComponents ShrinkwrapComponents => EmptyCollection.Instance;
    }
}
