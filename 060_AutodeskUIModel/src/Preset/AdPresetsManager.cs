using System;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.UIModel.Preset
{
    public class AdPresetsManager
    {
        private static AdPresetsManager _X;
        public static AdPresetsManager Instance => x;

        public  static AdPresetsManager x { get { return _X; } }

        /// <summary>
        /// Reloads the presets only on first use or when the folder changes, ignoring case. The two
        /// flags are reset on every call.
        /// </summary>
        public static bool Initialize(string presetFolder, Uri presetsUri)
        {
            if (_X == null || !string.Equals(_X.PresetFolder, presetFolder, StringComparison.CurrentCultureIgnoreCase))
            {
                if (_X == null)
                {
                    _X = new AdPresetsManager();
                }
                _X.PresetFolder = presetFolder;
                _X._Initialize(presetsUri);
            }
            _X.Forwardable = false;
            _X.AlternativeState = false;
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
                // A presets resource that fails to load leaves Presets null. Initialize still
                // reports success.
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
