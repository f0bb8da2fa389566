// Stand-in for the CAD host's API: the balloon tips of the host's user interface.
namespace Inventor
{
    public partial class UserInterfaceManagerObject
    {
        public BalloonTips BalloonTips { get; } = new BalloonTipsObject();
    }
}
