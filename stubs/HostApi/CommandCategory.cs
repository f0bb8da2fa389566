// Stand-in for the CAD host's API: a named group of commands.
namespace Inventor
{
    public interface CommandCategory
    {
        string DisplayName { get; }
        string InternalName { get; }
    }
}
