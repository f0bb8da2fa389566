// Stand-in for the CAD host's API: the definition behind a document or a component occurrence.
namespace Inventor
{
    public interface ComponentDefinition
    {
        object Document { get; }
        ObjectTypeEnum Type { get; }
        object Application { get; }
    }
}
