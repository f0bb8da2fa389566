using System;
using System.Reflection;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.AssistantAddin.UI
{
    /// <summary>
    /// Standard procedure for showing/hiding a balloon tip from a DockableWindow.
    ///
    /// 1. Display a balloon tip popup when a dockable window is closed to notify
    ///    the user how to reopen that dockable window.
    ///
    /// 2. Create once, user display each time. Cleanup at the end of the add-in.
    /// </summary>
    internal static class PanelCloseBalloonTip
    {
        /// <summary>
        /// Cached so the tip is built once and shown again on each close until Cleanup.
        /// </summary>
        private static global::Inventor.BalloonTip? m_balloonTip;

        public static void Show(global::Inventor.Application invApp)
        {
            if (invApp is null)
                return;

            try
            {
                global::Inventor.BalloonTip? balloonTip = BuildBalloonTip(invApp);
                if (balloonTip is not null)
                    balloonTip.Display("");
            }
            catch (Exception ex)
            {
                McpFramework.LoggerService.Error(nameof(PanelCloseBalloonTip), $"Failed to show balloon tip: {ex}");
            }
        }

        public static void Cleanup()
        {
            if (m_balloonTip is null)
                return;

            try
            {
                m_balloonTip.Delete();
            }
            catch (Exception ex)
            {
                McpFramework.LoggerService.Error(nameof(PanelCloseBalloonTip), $"Failed to delete balloon tip: {ex}");
            }
            finally
            {
                m_balloonTip = null;
            }
        }

        private static global::Inventor.BalloonTip? BuildBalloonTip(global::Inventor.Application invApp)
        {
            if (m_balloonTip is not null)
                return m_balloonTip;

            global::Inventor.BalloonTips balloonTips = invApp.UserInterfaceManager.BalloonTips;
            string balloonId = "AutodeskAssistant.PanelClosedBalloonTip";
            try
            {
                // A lookup for an ID not yet registered may throw; that is treated as absent and
                // the tip is added below.
                m_balloonTip = balloonTips[balloonId];
            }
            catch
            {
            }

            if (m_balloonTip is not null)
                return m_balloonTip;

            // Missing resources give null header or message text.
            string? headerText = Module.Resources["PanelCaptionText"] as string;
            string? messageText = Module.Resources["PanelClosedBalloonMessage"] as string;

            m_balloonTip = balloonTips.Add(balloonId, headerText, messageText);
            return m_balloonTip;
        }
    }
}
