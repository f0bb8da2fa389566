// Stand-in for the CAD host's API: the balloon tips that add-ins made, by internal name.
namespace Inventor
{
    public interface BalloonTips
    {
        BalloonTip this[string InternalName] { get; }
        BalloonTip Add(string InternalName, string Title, string Message);
    }
}
