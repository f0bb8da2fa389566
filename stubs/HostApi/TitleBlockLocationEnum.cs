// Stand-in for the CAD host's API: the title block location values that the callers name.
namespace Inventor
{
    public enum TitleBlockLocationEnum
    {
    }
}
