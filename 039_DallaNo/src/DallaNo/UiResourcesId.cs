namespace DallaNo
{
    /// <summary>
    /// Ids of the host's strings that the BOM editor asks for (IGlobalBOMMessage.LoadResourceString),
    /// after the numbered ones the editor asks for directly (6 to 24): the localizers' texts and the
    /// column menu's items; and the custom automation event of a closed dialog.
    /// </summary>
    internal static class UiResourcesId
    {
        public const uint BOMCheckBoxFocusString = 25;
        public const uint BOMCheckBoxPartialFocusString = 26;
        public const uint BOMSortDescendingString = 27;
        public const uint BOMSortAscendingString = 28;
        public const uint BOMLocalizerDescriptionString = 29;
        public const uint BOMLocalizerSummaryString = 30;
        public const uint GlobalBOMRightClickSortDescendingMenuString = 31;
        public const uint GlobalBOMRightClickCustomizeMenuString = 32;
        public const uint GlobalBOMRightClickSortAscendingMenuString = 33;
        public const uint GlobalBOMRightClickRemoveMenuString = 34;
        public const uint GlobalBOMRightClickClearSortMenuString = 35;
        public const uint GlobalBOMRightClickBestFitAllColumnsMenuString = 36;
        public const uint GlobalBOMRightClickAddCustomIPropertyMenuString = 37;
        public const uint GlobalBOMRightClickCreateOverridesMenuString = 38;
        public const uint GlobalBOMRightClickDeleteOverridesMenuString = 39;

        // UI Automation's window-closed event id.
        public const int CustomAutomationFormClosedEventId = 20017;
    }
}
