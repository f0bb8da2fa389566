// Stand-in for the CAD host's API: the definition of a assembly with its model states.
namespace Inventor
{
    public interface AssemblyComponentDefinition : ComponentDefinition
    {
        bool IsModelStateFactory { get; }
        bool IsModelStateMember { get; }
        ModelStates ModelStates { get; }
        Document FactoryDocument { get; }
    }
}
