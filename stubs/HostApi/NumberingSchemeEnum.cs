// Stand-in for the CAD host's API: the numbering scheme values that the callers name.
namespace Inventor
{
    public enum NumberingSchemeEnum
    {
    }
}
