// Stand-in for the CAD host's API: the action type values that the callers name.
namespace Inventor
{
    public enum ActionTypeEnum
    {
    }
}
