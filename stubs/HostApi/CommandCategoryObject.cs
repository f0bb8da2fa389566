// Stand-in for the CAD host's API: a command category with its names.
namespace Inventor
{
    public class CommandCategoryObject : CommandCategory
    {
        internal CommandCategoryObject(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string DisplayName { get; }
        public string InternalName { get; }
    }
}
