// Stand-in for the CAD host's API: holds the control definitions.
namespace Inventor
{
    public class CommandManagerObject : CommandManager
    {
        public ControlDefinitions ControlDefinitions { get; } = new ControlDefinitionsObject();
    }
}
