// Stand-in for the CAD host's API: the constraint status values that the callers name.
namespace Inventor
{
    public enum ConstraintStatusEnum
    {
    }
}
