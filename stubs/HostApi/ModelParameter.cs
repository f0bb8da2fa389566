// Stand-in for the CAD host's API: a model parameter of a document.
namespace Inventor
{
    public interface ModelParameter
    {
    }
}
