// Stand-in for the CAD host's API: the point of a curve that a geometry intent names.
namespace Inventor
{
    public enum PointIntentEnum
    {
        kStartPointIntent,
        kEndPointIntent,
    }
}
