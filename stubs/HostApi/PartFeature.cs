// Stand-in for the CAD host's API: a part feature object, with the members that the callers read.
namespace Inventor
{
    public interface PartFeature
    {
        string Name { get; }
    }
}
