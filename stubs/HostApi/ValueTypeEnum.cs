// Stand-in for the CAD host's API: the kinds of value that an attribute holds.
namespace Inventor
{
    public enum ValueTypeEnum
    {
        kIntegerType,
        kDoubleType,
        kStringType,
        kByteArrayType,
        kBooleanType,
    }
}
