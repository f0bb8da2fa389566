// Stand-in for the CAD host's API: the assembly definition that holds an occurrence.
namespace Inventor
{
    public partial class ComponentOccurrenceObject
    {
        public AssemblyComponentDefinition Parent => Owner.Definition;
    }
}
