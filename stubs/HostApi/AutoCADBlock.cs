// Stand-in for the CAD host's API: a auto cadblock object, with the members that the callers read.
namespace Inventor
{
    public interface AutoCADBlock
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        bool Static { get; }
        Layer Layer { get; }
    }
}
