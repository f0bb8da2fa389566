using System.ComponentModel;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interval for a value. Defaults span the full double range, closed at both ends, which is
    /// also what an empty string converts to.
    /// </summary>
    [TypeConverter(typeof(UIMRvecRangeConverter))]
    public class UIMRvecRange
    {
        // 4 situations
        // LowerInclude = false, UpperInclude = false: (n, m)
        // LowerInclude = true, UpperInclude = false:  [n, m)
        // LowerInclude = false, UpperInclude = true:  (n, m]
        // LowerInclude = true, UpperInclude = true:   [n, m]      : Default
        public double LowerRange { get; set; } = double.MinValue;
        public bool LowerInclude { get; set; } = true;           // Default
        public double UpperRange { get; set; } = double.MaxValue;
        public bool UpperInclude { get; set; } = true;           // Default
    }
}
