// Stand-in for the CAD host's API: the identification line placement values that the callers name.
namespace Inventor
{
    public enum IdentificationLinePlacementEnum
    {
    }
}
