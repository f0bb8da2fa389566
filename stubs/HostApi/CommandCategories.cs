// Stand-in for the CAD host's API: the command categories of the host's customisation dialog.
namespace Inventor
{
    public interface CommandCategories
    {
        int Count { get; }
        CommandCategory Add(string DisplayName, string InternalName, object ClientId = null);
    }
}
