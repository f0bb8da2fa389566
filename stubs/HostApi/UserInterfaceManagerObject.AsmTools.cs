// Stand-in for the CAD host's API: the toolbars, the environments (the active one is the active document's) and the
// scene redraw switch.
namespace Inventor
{
    public partial class UserInterfaceManagerObject
    {
        internal ApplicationObject Application;

        public Environment ActiveEnvironment => Environments[Application.ActiveEnvironment.InternalName];
        public CommandBars CommandBars { get; } = new CommandBarsObject();
        public Environments Environments { get; } = new EnvironmentsObject();
        public bool SceneRedrawDisabled { get; set; }
    }
}
