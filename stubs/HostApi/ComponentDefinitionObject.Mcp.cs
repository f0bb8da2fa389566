// Stand-in for the CAD host's API: what the MCP tools read of a part or assembly definition: its document's
// parameters, its representations; features, sketches, bodies, work planes and axes, constraints are empty.
namespace Inventor
{
    public partial class ComponentDefinitionObject
    {
        public object Application => null;
        public object Document => FactoryDocument;
        public BOMQuantity BOMQuantity { get; set; }
        public BOMStructureEnum BOMStructure { get; set; }
        PartFeatures PartComponentDefinition.Features => EmptyCollection.Instance;
        public bool IsContentMember { get; set; }
        public bool IsiPartMember { get; set; }
        public Parameters Parameters => FactoryDocument.Parameters;
        public RepresentationsManager RepresentationsManager { get; } = new RepresentationsManagerObject();
        public PlanarSketches Sketches { get; set; } = EmptyCollection.Instance;
        public Sketches3D Sketches3D { get; set; } = EmptyCollection.Instance;
        public SurfaceBodies SurfaceBodies { get; set; } = EmptyCollection.Instance;
        public WorkAxes WorkAxes { get; set; } = EmptyCollection.Instance;
        public WorkPlanes WorkPlanes { get; set; } = EmptyCollection.Instance;
        public WorkSurfaces WorkSurfaces { get; set; } = EmptyCollection.Instance;
        public iPartMember iPartMember { get; set; }
        public AssemblyConstraints Constraints { get; set; } = EmptyCollection.Instance;
        Features AssemblyComponentDefinition.Features => EmptyCollection.Instance;
        public bool IsiAssemblyMember { get; set; }
        public AssemblyJoints Joints { get; set; } = EmptyCollection.Instance;
        public iAssemblyMember iAssemblyMember { get; set; }
    }
}
