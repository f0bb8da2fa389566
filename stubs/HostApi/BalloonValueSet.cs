// Stand-in for the CAD host's API: a balloon value set object, with the members that the callers read.
namespace Inventor
{
    public interface BalloonValueSet
    {
        string Value { get; }
    }
}
