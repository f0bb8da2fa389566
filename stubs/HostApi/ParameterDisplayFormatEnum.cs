// Stand-in for the CAD host's API: the parameter display format values that the callers name.
namespace Inventor
{
    public enum ParameterDisplayFormatEnum
    {
    }
}
