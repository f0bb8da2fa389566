// Stand-in for the CAD host's API: a browser node definition object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserNodeDefinition
    {
        string Label { get; }
        ObjectTypeEnum Type { get; }
    }
}
