// Stand-in for the CAD host's API: the balloon direction values that the callers name.
namespace Inventor
{
    public enum BalloonDirectionEnum
    {
    }
}
