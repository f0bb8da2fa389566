// Stand-in for the CAD host's API: what the MCP tools read of a part or assembly definition: its document's
// parameters, its representations; features, sketches, bodies, work planes and axes, constraints are empty.
namespace Inventor
{
    public partial class ComponentDefinitionObject
    {
        public object Application => null;
        public BOMQuantity BOMQuantity { get; set; }
        public BOMStructureEnum BOMStructure { get; set; }
        public bool IsContentMember { get; set; }
        public Parameters Parameters => FactoryDocument.Parameters;
        public PlanarSketches Sketches { get; set; } = EmptyCollection.Instance;
        public Sketches3D Sketches3D { get; set; } = EmptyCollection.Instance;
        public WorkAxes WorkAxes { get; set; } = EmptyCollection.Instance;
        public WorkSurfaces WorkSurfaces { get; set; } = EmptyCollection.Instance;
        public iPartMember iPartMember { get; set; }
        public iAssemblyMember iAssemblyMember { get; set; }
    }
}
