// Stand-in for the CAD host's API: a colour scheme of the host.
namespace Inventor
{
    public interface ColorScheme
    {
        string Name { get; }
    }
}
