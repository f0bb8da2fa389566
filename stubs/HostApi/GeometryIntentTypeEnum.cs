// Stand-in for the CAD host's API: what a geometry intent names.
namespace Inventor
{
    public enum GeometryIntentTypeEnum
    {
        kPointIntent,
    }
}
