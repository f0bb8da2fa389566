namespace Autodesk.UIModel
{
    public static class UIMAttachedProperties
    {
        // Give UIMCmdPanel the multiple bindings.
        public const string BindingsPropertyName = "Bindings";

        // Attach preset definition to any of the editor.
        public const string PresetDefPropertyName = "PresetDef";

        // Attached property "INV_EVENT_NOTIFIER" of legacy dialogs.
        public const string InvEventNotifierPropertyName = "INV_EVENT_NOTIFIER";

        // Attached property that indicate which template to use.
        public const string TemplateTypePropertyName = "TemplateType";

        /// <summary>
        /// Three properties that control list view sorting; SortMethod holds a ListViewSortMethod.
        /// </summary>
        public const string ShowSortButtonPropertyName = "ShowSortButton";
        public const string SortedPropertyName = "Sorted";
        public const string SortMethodPropertyName = "SortMethod";

        // Attached property that tell whether to shown group splitter
        public const string ShowSplitterPropertyName = "ShowSplitter";

        // Tell whether the item will activate the ListView Row.
        public const string ActivatesRowPropertyName = "ActivatesRow";

        // Tell whether the item will override UIMSelectionButton's header style
        public const string HeaderItemOverridePropertyName = "HeaderItemOverride";

        public const string PresetNamingListPropertyName = "PresetNamingList";
        /// <summary>
        /// Holds the maximum size for preset naming, kept next to PresetNamingList.
        /// </summary>
        public const string PresetNamingMaxSize = "PresetNamingMaxSize";
    }
}
