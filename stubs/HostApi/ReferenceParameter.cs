// Stand-in for the CAD host's API: a reference parameter object, with the members that the callers read.
namespace Inventor
{
    public interface ReferenceParameter
    {
    }
}
