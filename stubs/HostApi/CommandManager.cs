// Stand-in for the CAD host's API: the host's commands.
namespace Inventor
{
    public interface CommandManager
    {
        ControlDefinitions ControlDefinitions { get; }
    }
}
