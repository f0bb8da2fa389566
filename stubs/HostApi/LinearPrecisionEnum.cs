// Stand-in for the CAD host's API: the precision of a drawing dimension's value.
namespace Inventor
{
    public enum LinearPrecisionEnum
    {
        k0Precision,
        k0d0Precision,
        k0d00Precision,
        k0d000Precision,
        k0d0000Precision,
        k0d00000Precision,
        k0d000000Precision,
        k0d0000000Precision,
        kSmartPrecision,
        k0PrecisionVariable,
        k0d0PrecisionVariable,
        k0d00PrecisionVariable,
        k0d000PrecisionVariable,
        k0d0000PrecisionVariable,
        k0d00000PrecisionVariable,
        k0d000000PrecisionVariable,
        kSmartPrecisionVariable,
    }
}
