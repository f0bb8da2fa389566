// Stand-in for the UI Automation client: the ids of the control patterns.
namespace UIAutomationClient
{
    /// <summary>
    /// Holds only some pattern ids; the real class defines one for every control pattern.
    /// </summary>
    public static class UIA_PatternIds
    {
        public const int UIA_InvokePatternId = 10000;
        public const int UIA_ValuePatternId = 10002;
        public const int UIA_ExpandCollapsePatternId = 10005;
        public const int UIA_GridPatternId = 10006;
        public const int UIA_GridItemPatternId = 10007;
        public const int UIA_SelectionItemPatternId = 10010;
        public const int UIA_TogglePatternId = 10015;
        public const int UIA_ScrollItemPatternId = 10017;
        public const int UIA_LegacyIAccessiblePatternId = 10018;
        public const int UIA_ItemContainerPatternId = 10019;
        public const int UIA_VirtualizedItemPatternId = 10020;
    }
}
