// The UI modules' shared settings from the host: the application font, the customization and presets folders.
using System;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class UIGlobal
    {
        public static string AppFontFamily { get; private set; }

        public static ushort AppFontSize { get; private set; }

        public static string UICustomizationFolder { get; set; }

        public static string PresetsFolderPath { get; set; }

        /// <summary>Raised when the layout of the UI is reset.</summary>
        public static event EventHandler UI_ResetLayout;

        public static void SetFont(string fontFamily, ushort fontSize)
        {
            AppFontFamily = fontFamily;
            AppFontSize = fontSize;
        }

        public static void fire_UI_ResetLayout()
        {
            UI_ResetLayout?.Invoke(null, EventArgs.Empty);
        }
    }
}
