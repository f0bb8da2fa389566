// Stand-in for the CAD host's API: a part's definition, as far as iPart members and model states go.
namespace Inventor
{
    public interface PartComponentDefinition
    {
        bool IsiPartFactory { get; }
        iPartFactory iPartFactory { get; }
        bool IsModelStateFactory { get; }
        ModelStates ModelStates { get; }
    }
}
