// Stand-in for the CAD host's API: the active environment (that of the active document) and the command bars.
namespace Inventor
{
    public partial class UserInterfaceManagerObject
    {
        internal ApplicationObject Application { get; set; }
        public Environment ActiveEnvironment => Application.ActiveEnvironment;
        public CommandBars CommandBars { get; } = new CommandBarsObject();
    }
}
