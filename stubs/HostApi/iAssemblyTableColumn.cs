// Stand-in for the CAD host's API: a i assembly table column object, with the members that the callers read.
namespace Inventor
{
    public interface iAssemblyTableColumn
    {
        string DisplayHeading { get; }
        string Heading { get; }
        int Index { get; }
    }
}
