// Stand-in for the CAD host's API: a representations manager object, with the members that the callers read.
namespace Inventor
{
    public interface RepresentationsManager
    {
        PositionalRepresentation ActivePositionalRepresentation { get; }
        PositionalRepresentations PositionalRepresentations { get; }
        DesignViewRepresentation ActiveDesignViewRepresentation { get; }
        DesignViewRepresentations DesignViewRepresentations { get; }
        LevelOfDetailRepresentation ActiveLevelOfDetailRepresentation { get; }
    }
}
