// Stand-in for the CAD host's API: the point or curve of a drawing curve that an annotation is attached to.
namespace Inventor
{
    public interface GeometryIntent
    {
        object Geometry { get; }
        object Intent { get; }
        GeometryIntentTypeEnum IntentType { get; }
    }
}
