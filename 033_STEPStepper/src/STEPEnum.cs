/*
 * Names the enumeration words a STEP parameter can hold; the parser matches the text between dots
 * to these names, ignoring case.
 */
namespace STEPStepper
{
    public enum STEPEnum
    {
        /// <summary>
        /// The parser stores any word with no member here as this value.
        /// </summary>
        UNKNOWN_STEPENUM_VALUE = -1,
        T = 0,
        F = 1,
        MADE = 2,
        NOT_KNOWN = 3,
        PARALLEL = 4,
        PERSPECTIVE = 5,
        EQUAL = 6,
        BOTH = 7,
        CONSTANT_SHADING = 8,
        MILLI = 9,
        STERADIAN = 10,
        RADIAN = 11,
        METRE = 12,
        UNSPECIFIED = 13,
        U = 14,
        BEHIND = 15,
        NULL = 16,
        CONTINUOUS = 17,
        DISCONTINUOUS = 18,
        CARTESIAN = 19,
        FREE_STATE = 20,
        MAXIMUM_MATERIAL_REQUIREMENT = 21,
    }
}
