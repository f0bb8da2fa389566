namespace Autodesk.UiaSupport
{
    /// <summary>
    /// UIA's legacy accessibility (MSAA) pattern.
    /// </summary>
    public class UiaLegacyIAccessiblePatternInfo : UiaInfoPatternBase
    {
        public static int Id => UIA_LegacyIAccessiblePatternId;
    }
}
