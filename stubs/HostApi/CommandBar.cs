// Stand-in for the CAD host's API: a toolbar of the host.
namespace Inventor
{
    public interface CommandBar
    {
        CommandBarControls Controls { get; }
        string InternalName { get; }
    }
}
