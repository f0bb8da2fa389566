// Stand-in for the CAD host's API: a material object, with the members that the callers read.
namespace Inventor
{
    public interface Material
    {
        string Name { get; }
    }
}
