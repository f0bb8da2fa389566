// Stand-in for the CAD host's API: the text line spacing type values that the callers name.
namespace Inventor
{
    public enum TextLineSpacingTypeEnum
    {
    }
}
