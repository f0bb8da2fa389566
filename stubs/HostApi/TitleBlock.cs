// Stand-in for the CAD host's API: a title block object, with the members that the callers read.
namespace Inventor
{
    public interface TitleBlock
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        TitleBlockLocationEnum Location { get; }
    }
}
