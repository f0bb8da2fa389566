/*
 * Lists five length units, each carrying its short symbol in a DescriptionAttribute.
 */
using System.ComponentModel;

namespace Autodesk.InventorAddins.Common {
    public enum LengthUnits_e {
        [Description("mm")] millimeter,
        [Description("in")] inch,
        [Description("cm")] centimeter,
        [Description("m")] meter,
        [Description("ft")] foot
    }
}
