namespace Autodesk.UiaSupport
{
    /// <summary>
    /// The UIA pattern ids that the pattern infos of a replayed element are read by.
    /// </summary>
    public abstract class UiaInfoPatternBase
    {
        public const int UIA_InvokePatternId = 10000;
        public const int UIA_ValuePatternId = 10002;
        public const int UIA_ExpandCollapsePatternId = 10005;
        public const int UIA_SelectionItemPatternId = 10010;
        public const int UIA_TogglePatternId = 10015;
        public const int UIA_LegacyIAccessiblePatternId = 10018;
    }
}
