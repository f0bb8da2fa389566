// Stand-in for the CAD host's API: the active level of detail of a document (always its master: the stand-in
// substitutes nothing).
namespace Inventor
{
    public partial class RepresentationsManagerObject
    {
        public LevelOfDetailRepresentation ActiveLevelOfDetailRepresentation { get; } = new MasterLevelOfDetail();

        private class MasterLevelOfDetail : LevelOfDetailRepresentation
        {
            public LevelOfDetailEnum LevelOfDetail => LevelOfDetailEnum.kMasterLevelOfDetail;
        }
    }
}
