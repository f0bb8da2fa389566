// Stand-in for the CAD host's API: a part's bodies and a definition's attribute sets.
namespace Inventor
{
    public partial class ComponentDefinitionObject
    {
        public SurfaceBodiesObject SurfaceBodies { get; } = new SurfaceBodiesObject();
        SurfaceBodies PartComponentDefinition.SurfaceBodies => SurfaceBodies;
        public AttributeSets AttributeSets { get; } = new AttributeSetsObject();
    }
}
