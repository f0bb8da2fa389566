// Stand-in for the CAD host's API: a border object, with the members that the callers read.
namespace Inventor
{
    public interface Border
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
    }
}
