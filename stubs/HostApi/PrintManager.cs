// Stand-in for the CAD host's API: a print manager object, with the members that the callers read.
namespace Inventor
{
    public interface PrintManager
    {
    }
}
