/*
 * Static front for tooltip behavior. It shows one standalone ToolTip at a time for a content key,
 * and reads and writes ComponentManager's tooltip switches and delays. In those calls, a flag
 * picks either the primary or the progressive setting. It also toggles document tab tooltips, and
 * passes expanded tooltip properties through to InvFlowRibbonUtil.
 */
using System;
using System.Windows;

using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Internal.Windows;
using Autodesk.Windows;


namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Displays progressive tooltips using the standard ToolTip element.
    /// </summary>
    internal static class ProgressiveTooltipService
    {
        public static void Show(string strContentXamlFile, string strContentKey)
        {
            // A throwaway RibbonItem carries the key as its Id and supplies the tooltip's data
            // context and content source.
            RibbonItem item = new RibbonItem();
            item.Id = strContentKey;
            // Close sets m_ToolTip to null, so the check below always creates a new ToolTip, and
            // any earlier one is closed first.
            Close(true);

            if (m_ToolTip == null)
                m_ToolTip = new Autodesk.Internal.Windows.ToolTip();

            m_ToolTip.DataContext = item;

            m_ToolTip.ContentSource = item.ToolTipResolver;
            m_ToolTip.IsHelpEnabled = true;
            m_ToolTip.IsOpen = true;

        }

        /// <summary>
        /// Closes and drops the current tooltip; with none open it does nothing.
        /// </summary>
        public static void Close(bool bImmediately)
        {
            if (m_ToolTip != null)
            {
                m_ToolTip.IsOpen = false;
                m_ToolTip = null;
            }

        }


        /// <summary>
        /// bSecondary false reads the basic enabled switch and true the progressive display switch;
        /// the setter and the delay pair below follow the same rule.
        /// </summary>
        public static bool GetShowToolTips(bool bSecondary)
        {
            if (!bSecondary)
                return ComponentManager.ToolTipSettings.IsEnabled;
            else
                return ComponentManager.ToolTipSettings.IsProgressiveDisplayEnabled;
        }

        public static void SetShowToolTips(bool bSecondary, bool bEnabled)
        {
            if (!bSecondary)
                ComponentManager.ToolTipSettings.IsEnabled = bEnabled;
            else
                ComponentManager.ToolTipSettings.IsProgressiveDisplayEnabled = bEnabled;
        }


        public static Int32 GetToolTipDelay(bool bSecondary)
        {
            if (!bSecondary)
                return ComponentManager.ToolTipSettings.InitialShowDelay;
            else
                return ComponentManager.ToolTipSettings.ProgressiveDisplayDelay;

        }

        public static void SetToolTipDelay(bool bSecondary,  Int32 iDelay)
        {
            if (!bSecondary)
                ComponentManager.ToolTipSettings.InitialShowDelay = iDelay;
            else
                ComponentManager.ToolTipSettings.ProgressiveDisplayDelay = iDelay;
        }

        /// <summary>
        /// Returns the value last passed to SetShowDocTabToolTips, which also went to
        /// DocTabBar.IsToolTipEnabled; it starts as true.
        /// </summary>
        public static bool GetShowDocTabTooltips()
        {
            return m_bEnableDocTabTips;
        }

        public static void SetShowDocTabToolTips(bool bEnabled)
        {
            m_bEnableDocTabTips = bEnabled;
            DocTabBar.IsToolTipEnabled = bEnabled;
        }



        public static void SetToolTipProperties(string strTitle, string strContent, string strShortcut, string strExpandedContent, IntPtr hExpandedImage  )
            {
                InvFlowRibbonUtil.SetToolTipProperties(strTitle, strContent, strShortcut, strExpandedContent, hExpandedImage);
            }

        public static void SetToolTipPropertiesUri(string strTitle, string strContent, string strShortcut, string strExpandedContent, string strExpandedImageUri)
            {
                InvFlowRibbonUtil.SetToolTipPropertiesUri(strTitle, strContent, strShortcut, strExpandedContent, strExpandedImageUri);
            }

        /// <summary>
        /// Reports open if the shared help handler has a progressive tooltip up, or if the tooltip
        /// from Show is still open.
        /// </summary>
        public static bool IsProgressiveToolTipOpened()
        {
            if(ToolTipHelpHandler.IsProgressiveToolTipOpened)
            {
                return true;
            }

            if(null == m_ToolTip)
            {
                return false;
            }

            return m_ToolTip.IsOpen;
        }

        


        private static Autodesk.Internal.Windows.ToolTip m_ToolTip = null;
        private static bool m_bEnableDocTabTips = true;
    }
}
