// Stand-in for the CAD host's API: a dimension constraint object, with the members that the callers read.
namespace Inventor
{
    public interface DimensionConstraint
    {
        ObjectTypeEnum Type { get; }
        bool Driven { get; }
        Parameter Parameter { get; }
    }
}
