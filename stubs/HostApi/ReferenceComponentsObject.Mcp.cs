// Stand-in for the CAD host's API: a part's derived, iFeature and shrinkwrap components: none.
namespace Inventor
{
    public partial class ReferenceComponentsObject
    {
        public iFeatureComponents iFeatureComponents => EmptyCollection.Instance;
        public ShrinkwrapComponents ShrinkwrapComponents => EmptyCollection.Instance;
    }
}
