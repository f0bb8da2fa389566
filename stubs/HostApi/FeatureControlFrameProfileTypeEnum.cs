// Stand-in for the CAD host's API: the feature control frame profile type values that the callers name.
namespace Inventor
{
    public enum FeatureControlFrameProfileTypeEnum
    {
    }
}
