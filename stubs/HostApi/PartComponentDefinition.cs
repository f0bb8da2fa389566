// Stand-in for the CAD host's API: the definition of a part with its model states.
namespace Inventor
{
    public interface PartComponentDefinition : ComponentDefinition
    {
        bool IsModelStateFactory { get; }
        bool IsModelStateMember { get; }
        ModelStates ModelStates { get; }
        Document FactoryDocument { get; }
    }
}
