// Stand-in for the CAD host's API: a toolbar or menu with its controls.
namespace Inventor
{
    public class CommandBarObject : CommandBar
    {
        internal CommandBarObject(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }
        public CommandBarControls Controls { get; } = new CommandBarControlsObject();
    }
}
