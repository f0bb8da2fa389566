// Stand-in for the CAD host's API: a toolbar with its controls.
namespace Inventor
{
    public class CommandBarObject : CommandBar
    {
        internal CommandBarObject(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string DisplayName { get; }
        public string InternalName { get; }
        public CommandBarControls Controls { get; } = new CommandBarControlsObject();
    }
}
