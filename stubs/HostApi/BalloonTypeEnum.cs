// Stand-in for the CAD host's API: the balloon type values that the callers name.
namespace Inventor
{
    public enum BalloonTypeEnum
    {
    }
}
