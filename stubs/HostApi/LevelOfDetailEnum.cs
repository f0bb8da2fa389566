// Stand-in for the CAD host's API: the kind of a level of detail.
namespace Inventor
{
    public enum LevelOfDetailEnum
    {
        kSubstituteLevelOfDetail,
        kMasterLevelOfDetail,
    }
}
