using System;
using System.Windows;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.UIModel;
using Autodesk.UIModel.Preset;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>The property panels' set-up: the panel of a dialog from its resources, its metas, the presets.</summary>
    internal static class Utility
    {
        /// <summary>Where a panel keeps the resource dictionary that it was found in (the command's resources).</summary>
        internal const string CmdResKey = "INV_CMD_RES";

        private static readonly Uri PresetsUri = new Uri("/InvUIModelPropertyPanel;component/Resources/Presets.xaml", UriKind.Relative);

        /// <summary>The presets of the commands, kept in the host's presets folder.</summary>
        public static void InitPresetsManager()
        {
            AdPresetsManager.Initialize(Autodesk.Inventor.InvAIRLookContent.UIGlobal.PresetsFolderPath ?? string.Empty, PresetsUri);
        }

        /// <summary>
        /// The panel of a dialog: the UIMCmdPanel under the dialog's name in the resource dictionary at panelResPath
        /// (a component path, e.g. "Assembly;component/Panels/Extrude.xaml"); null when there is none.
        /// </summary>
        public static UIMCmdPanel FindPanel(string dialogName, string panelResPath)
        {
            if (string.IsNullOrEmpty(panelResPath))
            {
                return null;
            }
            var resources = ResourceCmdModules.LoadObject<ResourceDictionary>(panelResPath.StartsWith("/") ? panelResPath : "/" + panelResPath);
            var panel = resources?[dialogName] as UIMCmdPanel;
            panel?.SetValue(CmdResKey, resources);
            return panel;
        }

        /// <summary>Each item (the panel too) takes the meta under its id in the command's resources.</summary>
        public static void SetupUI(UIMCmdPanel panel, ResourceDictionary cmdRes)
        {
            panel.ForEach(item =>
            {
                if (!string.IsNullOrEmpty(item.Id) && cmdRes[item.Id] is UIMItemMeta meta)
                {
                    item.SetupUI(meta);
                }
            });
        }

        public static StringTable GetGenericStringRes()
        {
            return ResourceModules.StringResources;
        }

        /// <summary>Whether the command takes the last session's values (forward) or edits a feature (no presets applied).</summary>
        public static void SaveForwardSessionToPresetsManager(bool forwardable, bool editing)
        {
            if (AdPresetsManager.Instance == null)
            {
                return;
            }
            AdPresetsManager.Instance.Forwardable = forwardable;
            AdPresetsManager.Instance.AlternativeState = editing;
        }
    }
}
