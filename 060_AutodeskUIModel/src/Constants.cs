/*
 * Shared fixed identifiers: control and preset ids, an element id, and the rules for preset-name
 * suffixes.
 */
namespace Autodesk.UIModel
{
    public static class Constants
    {
        public const string UIMCommandControlGroupId = "UIMCommandControlGroupId";

        public const string UIMPresetId = "PRESET_SELECTOR";
        public const string PresetRevisedNameSuffix = "(1)";
        /// <summary>
        /// Matches a parenthesized run of digits at the end of a name, e.g. "(1)" in "Preset (1)",
        /// and also "()" because the digit count may be zero.
        /// </summary>
        public const string PresetRevisedNameSuffixPattern = @"\(\d*\)$";
        public const string LastUsedPresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
        public const string NoPresetPresetId = "750F72AD-C960-4A64-B60F-623F6301144E";
        public const string SyncPresetId = "9FDDC34C-8FD3-4E28-A338-680F363B3D82";

        public const string EyeDropperButtonId = "EyeDropperButtonId";

        public const string DocumentTab = "DocumentTab";
    }
}
