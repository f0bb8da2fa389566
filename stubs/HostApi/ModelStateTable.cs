// Stand-in for the CAD host's API: a model state table object, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTable
    {
        ModelStateTableRows TableRows { get; }
        ModelStateTableColumns TableColumns { get; }
    }
}
