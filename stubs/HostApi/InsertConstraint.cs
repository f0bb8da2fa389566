// Stand-in for the CAD host's API: an insert constraint of an assembly.
namespace Inventor
{
    public interface InsertConstraint
    {
        Parameter Distance { get; }
    }
}
