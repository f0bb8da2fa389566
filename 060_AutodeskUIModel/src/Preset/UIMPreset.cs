/*
 * Extension methods that keep preset settings on items and command panels. The definition, naming
 * list and naming maximum size are stored as named values through GetValue and SetValue. The
 * version, validation mode, system preset ids and start flag are plain properties on the panel.
 */
namespace Autodesk.UIModel.Preset
{
    public static class UIMPreset
    {
        /// <summary>
        /// Get the preset definition of the itme
        /// </summary>
        public static PresetDefinition GetDefinition(this UIMItem item)
        {
            // The cast throws InvalidCastException if PresetDef holds a value of another type; a
            // null value gives null.
            return (PresetDefinition)item.GetValue("PresetDef");
        }

        public static void SetDefinition(this UIMItem item, PresetDefinition def)
        {
            item.SetValue("PresetDef", def);
            // Also points the definition back at its item. A null def is stored first and then
            // throws NullReferenceException here.
            def.SetTargetItem(item);
        }

        /// <summary>
        /// UIMOption declares GetVersion and SetVersion with the same signatures for the option
        /// version. Code that imports both namespaces must call them through the class name to
        /// avoid an ambiguous call.
        /// </summary>
        public static int GetVersion(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.PresetVersion;
        }
        public static void SetVersion(this UIMCmdPanel cmdPanel, int version)
        {
            cmdPanel.PresetVersion = version;
        }

        public static void SetPresetNamingList(this UIMCmdPanel cmdPanel, string values)
        {
            cmdPanel.SetValue("PresetNamingList", values);
        }

        public static string GetPresetNamingList(this UIMCmdPanel cmdPanel)
        {
            // Returns null when the stored value is not a string.
            return cmdPanel.GetValue("PresetNamingList") as string;
        }

        public static void SetPresetNamingMaxSize(this UIMCmdPanel cmdPanel, int value)
        {
            cmdPanel.SetValue("PresetNamingMaxSize", value);
        }

        public static int GetPresetNamingMaxSize(this UIMCmdPanel cmdPanel)
        {
            object val = cmdPanel.GetValue("PresetNamingMaxSize");
            // A missing value reads as 0. A stored value of another type throws
            // InvalidCastException when unboxed.
            if (val == null)
                return 0;
            else
                return (int)val;
        }

        /// <summary>
        /// getPresetValidationMode
        /// </summary>
        public static AdCmdPresetSet.EPresetValidationMode GetPresetValidationMode(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.PresetValidationMode;
        }

        /// <summary>
        /// setPresetValidationMode
        /// </summary>
        public static void SetPresetValidationMode(this UIMCmdPanel cmdPanel, AdCmdPresetSet.EPresetValidationMode ePresetValidationMode)
        {
            cmdPanel.PresetValidationMode = ePresetValidationMode;
        }

        public static string GetDefaultSystemPresetId(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.DefaultSystemPresetId;
        }
        public static void SetDefaultSystemPresetId(this UIMCmdPanel cmdPanel, string defaultPreset)
        {
            cmdPanel.DefaultSystemPresetId = defaultPreset;
        }

        public static string GetInitialSystemPresetId(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.InitialSystemPresetId;
        }
        public static void SetInitialSystemPresetId(this UIMCmdPanel cmdPanel, string defaultPreset)
        {
            cmdPanel.InitialSystemPresetId = defaultPreset;
        }

        public static bool GetForceStartWithDefaultPreset(this UIMCmdPanel cmdPanel)
        {
            return cmdPanel.ForceStartWithDefaultPreset;
        }
        public static void SetForceStartWithDefaultPreset(this UIMCmdPanel cmdPanel, bool forceStartWithDefaultPreset)
        {
            cmdPanel.ForceStartWithDefaultPreset = forceStartWithDefaultPreset;
        }
    }
}
