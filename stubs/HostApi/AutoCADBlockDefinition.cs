// Stand-in for the CAD host's API: a auto cadblock definition object, with the members that the callers read.
namespace Inventor
{
    public interface AutoCADBlockDefinition
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
    }
}
