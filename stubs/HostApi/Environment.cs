// Stand-in for the CAD host's API: a UI environment of the host (part, assembly, drawing...).
namespace Inventor
{
    public interface Environment
    {
        string InternalName { get; }
        PanelBar PanelBar { get; }
    }
}
