// Stand-in for the CAD host's API: the host's built-in commands (the values that the callers name).
namespace Inventor
{
    public enum CommandIDEnum
    {
    }
}
