// Stand-in for the CAD host's API: a UI theme of the host.
namespace Inventor
{
    public interface Theme
    {
        string Name { get; }
    }
}
