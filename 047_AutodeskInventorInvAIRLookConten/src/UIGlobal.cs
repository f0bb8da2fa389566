// The UI modules' shared settings from the host: the application font, the customization and presets folders.
using System;
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class UIGlobal
    {
        public static string AppFontFamily { get; private set; }

        public static ushort AppFontSize { get; private set; }

        private static string s_uiCustomizationFolder;

        /// <summary>Also where 060 keeps the command, preset and display-state settings.</summary>
        public static string UICustomizationFolder
        {
            get { return s_uiCustomizationFolder; }
            set { s_uiCustomizationFolder = value; AdUIConfig.SetUICustomizationFolder(value); }
        }

        public static string PresetsFolderPath { get; set; }

        /// <summary>Raised when the layout of the UI is reset; 060 then forgets the panels' display states.</summary>
        public static event EventHandler UI_ResetLayout = (sender, e) => AdUIConfig.UI_ResetLayout();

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
