// Stand-in for the CAD host's API: a derived parameter object, with the members that the callers read.
namespace Inventor
{
    public interface DerivedParameter
    {
        object Parent { get; }
    }
}
