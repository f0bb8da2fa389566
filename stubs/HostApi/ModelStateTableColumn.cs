// Stand-in for the CAD host's API: a model state table column object, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTableColumn
    {
        string DisplayHeading { get; }
        string Heading { get; }
        int Index { get; }
    }
}
