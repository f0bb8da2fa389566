// Stand-in for the CAD host's API: a _assembly document object, with the members that the callers read.
namespace Inventor
{
    public interface _AssemblyDocument
    {
    }
}
