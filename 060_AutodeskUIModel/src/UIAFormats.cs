/*
 * Fixed name parts and composite-format strings for building element identifiers; for example,
 * string.Format(PP_Prefix_0_1, "A", "B") gives "PropertyPanel_A.B", and
 * AdTextBox_Mouse_Prefix_0_1_2_3 with 1, 2, 3, 4 gives "[1,2],[3,4]".
 */
namespace Autodesk.UIModel
{
    static class UIAFormats
    {
        public const string PP_Prefix = "PropertyPanel_";
        public const string PP_Prefix_0 = PP_Prefix +"{0}";
        public const string PP_Prefix_0_1 = PP_Prefix + "{0}.{1}";

        // AdTextBox
        public const string AdTextBox_Mouse_AutomationId_0_1 = "{0}.{1}";
        public const string AdTextBox_Mouse_Prefix_0_1_2_3 = "[{0},{1}],[{2},{3}]";

        // SelectButton
        public const string SelectButton_ClrBtn = "ClrBtn";

        // RVEC
        public const string RVEC_DropdownBtn = "DropdownButton";
        public const string RVEC_EditBox = "EditBox";
        public const string RVEC_ListParameters = "ListParameters";

        public const string HUD_Suffix = "_HUD";

        // Preset
        public const string Preset_ApplyButton = "PresetApplyButton";
        public const string Preset_AddButton = "PresetAddButton";

        // Bread crumb
        public const string BC_Prefix = "BreadCrumb_";
        /// <summary>
        /// With "X" as its argument, this gives "BreadCrumb_X".
        /// </summary>
        public const string BC_Prefix_0 = BC_Prefix + "{0}";

    }
}
