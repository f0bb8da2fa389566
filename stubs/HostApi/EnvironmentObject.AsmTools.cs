// Stand-in for the CAD host's API: the panel bar of an environment.
namespace Inventor
{
    public partial class EnvironmentObject
    {
        public PanelBar PanelBar { get; } = new PanelBarObject();
    }
}
