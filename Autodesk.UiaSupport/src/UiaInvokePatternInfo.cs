namespace Autodesk.UiaSupport
{
    /// <summary>
    /// UIA's invoke pattern.
    /// </summary>
    public class UiaInvokePatternInfo : UiaInfoPatternBase
    {
        public static int Id => UIA_InvokePatternId;
    }
}
