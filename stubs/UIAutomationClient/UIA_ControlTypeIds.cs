// Stand-in for the UI Automation client: the ids of the control types.
namespace UIAutomationClient
{
    /// <summary>
    /// Holds only some control type ids; the real class defines one for every control type.
    /// </summary>
    public static class UIA_ControlTypeIds
    {
        public const int UIA_ButtonControlTypeId = 50000;
        public const int UIA_CheckBoxControlTypeId = 50002;
        public const int UIA_ListItemControlTypeId = 50007;
        public const int UIA_ListControlTypeId = 50008;
        public const int UIA_MenuControlTypeId = 50009;
        public const int UIA_MenuItemControlTypeId = 50011;
        public const int UIA_TreeControlTypeId = 50023;
        public const int UIA_TreeItemControlTypeId = 50024;
        public const int UIA_DataGridControlTypeId = 50028;
        public const int UIA_DataItemControlTypeId = 50029;
        public const int UIA_WindowControlTypeId = 50032;
        public const int UIA_PaneControlTypeId = 50033;
        public const int UIA_TableControlTypeId = 50036;
    }
}
