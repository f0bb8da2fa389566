// Stand-in for the CAD host's API: the result of an iMate match in an assembly.
namespace Inventor
{
    public interface iMateResult
    {
        string Name { get; }
        bool Suppressed { get; }
        AssemblyConstraintsEnumerator Constraints { get; }
        iMateResult ParentComposite { get; }
    }
}
