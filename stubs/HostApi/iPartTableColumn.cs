// Stand-in for the CAD host's API: a i part table column object, with the members that the callers read.
namespace Inventor
{
    public interface iPartTableColumn
    {
        string DisplayHeading { get; }
        string Heading { get; }
        int Index { get; }
    }
}
