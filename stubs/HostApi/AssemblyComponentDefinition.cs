// Stand-in for the CAD host's API: an assembly's definition, as far as iAssembly members and model states go.
namespace Inventor
{
    public interface AssemblyComponentDefinition
    {
        bool IsiAssemblyFactory { get; }
        iAssemblyFactory iAssemblyFactory { get; }
        bool IsModelStateFactory { get; }
        ModelStates ModelStates { get; }
    }
}
