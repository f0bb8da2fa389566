// Stand-in for the CAD host's API: the table direction values that the callers name.
namespace Inventor
{
    public enum TableDirectionEnum
    {
    }
}
