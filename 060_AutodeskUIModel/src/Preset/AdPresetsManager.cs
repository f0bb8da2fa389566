/*
 * Keeps one process-wide AdPresetsManager that knows the user preset folder and the AdPresets
 * loaded from a XAML resource, plus session state such as per-document presets and two flags.
 * Initialize must run before Instance is used, and it reloads only when the folder changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.UIModel.Preset
{
    public class AdPresetsManager
    {
        private static AdPresetsManager _instance;
        public  static AdPresetsManager Instance { get { return _instance; } }

        public static bool Initialize(string presetFolder, Uri presetsUri)
        {
            // Reloads on first use or when the folder differs, ignoring case. A call with the same
            // folder keeps the loaded presets but still resets both flags, and the method returns
            // true either way.
            if (_instance == null || !string.Equals(_instance.PresetFolder, presetFolder, StringComparison.CurrentCultureIgnoreCase))
            {
                if (_instance == null)
                {
                    _instance = new AdPresetsManager();
                }
                _instance.PresetFolder = presetFolder;
                _instance._Initialize(presetsUri);
            }
            _instance.Forwardable = false;
            _instance.AlternativeState = false;
            return true;
        }

        public string PresetFolder { get; private set; } = string.Empty;

        internal UIMManagedPool<Dictionary<ulong, AdCmdPreset>, ulong, AdCmdPreset> DocSessionPresets { get; private set; } = new UIMManagedPool<Dictionary<ulong, AdCmdPreset>, ulong, AdCmdPreset>();

        private AdPresetsManager()
        {
            
        }
        bool _Initialize(Uri presetsUri)
        {
            try
            {
                // A failed load is swallowed, which leaves Presets as it was, or null on first
                // use.
                Presets = (AdPresets)Application.LoadComponent(presetsUri);
            }
            catch (Exception)
            {
            }

            return true;
        }

        public AdPresets Presets { get; private set; }

        public bool Forwardable { get; set; }

        public bool AlternativeState { get; set; }
        internal ulong CurrentDoc { get; set; }
    }
}
