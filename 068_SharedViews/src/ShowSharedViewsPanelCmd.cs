/*
 * Creates the ribbon button that opens the Shared Views panel and keeps its icons matched to the
 * light or dark theme. The constructor picks icons by whether the active theme name contains
 * "Dark". It then registers the button definition and subscribes to execute, help and application
 * option events; Remove undoes those subscriptions and deletes the definition. On an option
 * change, the theme state is recorded before the change and compared after it, and the icons are
 * replaced only when dark mode was switched on or off.
 */
using System;
using Inventor;
using Application = Inventor.Application;
using AddinNETFramework;
using Autodesk.InventorAddins.Common;
using Autodesk.InventorAddins;

namespace SharedViews
{
    class ShowSharedViewsPanelCmd
    {
        // theme
        private stdole.IPictureDisp standardPicture;
        private stdole.IPictureDisp largePicture;

        private SharedViewsAddInServer server;

        private const string m_internalName = "ShowSharedViewsPanelInternalName";
        private ButtonDefinition definition;

        public static bool IsDarkTheme { get; private set; } = false;

        public static bool WasDarkTheme { get; private set; } = false;

        public ShowSharedViewsPanelCmd(SharedViewsAddInServer server)
        {
            this.server = server;
            Application application = server.InventorApplication;
            // Case-sensitive Contains, so only theme names holding "Dark" in that casing count as
            // dark.
            IsDarkTheme = application.ThemeManager.ActiveTheme.Name.Contains("Dark");
            standardPicture = PictureDispConverter.ToIPictureDisp(IsDarkTheme
                ? global::SharedViews.Properties.Resources.Launch_icon_16_dark
                : global::SharedViews.Properties.Resources.Launch_icon_16);
            largePicture = PictureDispConverter.ToIPictureDisp(IsDarkTheme
                ? global::SharedViews.Properties.Resources.Launch_icon_32_dark
                : global::SharedViews.Properties.Resources.Launch_icon_32);
            // Query-only command type; the label uses the line-broken resource, and both icons
            // come from the theme check above.
            definition = application.CommandManager.ControlDefinitions.AddButtonDefinition(
                global::SharedViews.Properties.Resources.SharedViewsWithLineBreak, m_internalName,
                CommandTypesEnum.kQueryOnlyCmdType, server.AddInClsidString,
                global::SharedViews.Properties.Resources.SharedViews, global::SharedViews.Properties.Resources.SharedViews,
                standardPicture, largePicture, ButtonDisplayEnum.kAlwaysDisplayText);
            definition.OnExecute += definition_OnExecute;
            definition.OnHelp += definition_OnHelp;
            application.ApplicationEvents.OnApplicationOptionChange += OnApplicationOptionChange;
        }

        /// <summary>
        /// Stops listening to the host and deletes the button definition.
        /// </summary>
        public void Remove()
        {
            server.InventorApplication.ApplicationEvents.OnApplicationOptionChange -= OnApplicationOptionChange;
            definition.OnExecute -= definition_OnExecute;
            definition.OnHelp -= definition_OnHelp;
            definition.Delete();
        }

        public ButtonDefinition ButtonDefinition
        {
            get
            {
                return definition;
            }
        }

        void definition_OnHelp(NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            SharedViewsAddInServer.Instance.LaunchHelp(1);
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        private void definition_OnExecute(NameValueMap context)
        {
            // Login runs before the panel is created or shown.
            server.InventorApplication.Login();
            SharedViewsWebView.Instance.ShowCollaborationWebView();
        }

        private void OnApplicationOptionChange(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Assigned first because the out parameter must be set on every path, including the
            // early return below.
            handlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                // Before the change, the current state is remembered for the comparison after it.
                WasDarkTheme = IsDarkTheme;
            }
            else if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                IsDarkTheme = SharedViewsAddInServer.Instance.InventorApplication.ThemeManager.ActiveTheme.Name.Contains("Dark");
                // Other option changes leave the theme as it was, so the icons are kept; going
                // from light to dark gives Was=false and Is=true, which swaps in the _dark icons.
                if (WasDarkTheme == IsDarkTheme)
                {
                    return;
                }

                definition.StandardIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme
                    ? global::SharedViews.Properties.Resources.Launch_icon_16_dark
                    : global::SharedViews.Properties.Resources.Launch_icon_16);
                definition.LargeIcon = PictureDispConverter.ToIPictureDisp(IsDarkTheme
                    ? global::SharedViews.Properties.Resources.Launch_icon_32_dark
                    : global::SharedViews.Properties.Resources.Launch_icon_32);

            }
        }
    }
}
