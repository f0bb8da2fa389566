/*
 * String constants that name each component kind. Every value is the member name prefixed with
 * UIM, so Button is "UIMButton" and Item is "UIMItem". Several match type names used in this code,
 * such as UIMItem, UIMSelector and UIMSeparator, but they are plain strings, so the compiler does
 * not check them against those types.
 */
namespace Autodesk.UIModel
{
    /// <summary>
    /// Kind of ComponentClass objects.
    /// </summary>
    public static class UIMClasses
    {
        public const string Item = "UIMItem";
        public const string Button = "UIMButton";
        public const string CheckBox = "UIMCheckBox";
        public const string ToggleButton = "UIMToggleButton";
        public const string Selector = "UIMSelector";
        public const string SelectorItem = "UIMSelectorItem";
        public const string Editor = "UIMEditor";
        public const string Rvec = "UIMRvec";
        public const string Preset = "UIMPreset";
        public const string ComplexItem = "UIMComplexItem";
        public const string RowComposer = "UIMRowComposer";
        public const string SelectButton = "UIMSelectButton";
        public const string CustomizedItem = "UIMCustomizedItem";
        public const string CmdPanel = "UIMCmdPanel";
        public const string BreadCrumb = "UIMBreadCrumb";
        public const string BreadCrumbItem = "UIMBreadCrumbItem";
        public const string Label = "UIMLabel";
        public const string Text = "UIMText";
        public const string LabelLink = "UIMLabelLink";
        public const string Expander = "UIMExpander";
        public const string ContextMenu = "UIMContextMenu";
        public const string ContextMenuGroup = "UIMContextMenuGroup";
        public const string ContextMenuItem = "UIMContextMenuItem";
        /// <summary>
        /// Names the UIMSeparator kind, whose entries UIMCombobox's wheel stepping skips.
        /// </summary>
        public const string Separator = "UIMSeparator";
        public const string ListView = "UIMListView";
        public const string Image = "UIMImage";
    }
}
