// Stand-in for the CAD host's API: the transition symbol indication type values that the callers name.
namespace Inventor
{
    public enum TransitionSymbolIndicationTypeEnum
    {
    }
}
