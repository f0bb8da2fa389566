// Stand-in for the CAD host's API: the environments (each made when first asked for) and the scene redraw switch.
namespace Inventor
{
    public partial class UserInterfaceManagerObject
    {
        public Environments Environments { get; } = new EnvironmentsObject();
        public bool SceneRedrawDisabled { get; set; }
    }
}
