// The page that holds the host's ribbons (007's page is built on it): the host's message handler, the ribbons read from the host's XAML, the active one, and the ribbon's start (the command handler that ribbon clicks go to).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public abstract class CommonPage : Page
    {
        protected CommonPage(IRibbonMessages ribbonMessages, int iIconColorTheme, int iRibbonAppearance, int iColorTheme)
        {
            RibbonMessageHandler = ribbonMessages;
            Instance = this;
            IconColorTheme = iIconColorTheme;
            ColorTheme = iColorTheme;
            GlobalCommandHandler.Initialize(new BridgeCommandHandler());
            FlowRibbonControl.SetRibbonAppearance((RibbonAppearance)iRibbonAppearance);
        }

        /// <summary>The host's side of the ribbon: commands, states, previews.</summary>
        public static IRibbonMessages RibbonMessageHandler { get; private set; }

        public static CommonPage Instance { get; private set; }

        /// <summary>While true, the idle updates leave the ribbon as it is.</summary>
        public static bool StopUpdatingRibbonUI { get; set; }

        /// <summary>Raised when the system's icon colour changes.</summary>
        public static event delegate_SysIconColorChanged SysIconColorChanged;

        public int IconColorTheme { get; private set; }

        public int ColorTheme { get; private set; }

        /// <summary>The ribbons read from the host's XAML, by id.</summary>
        public Dictionary<string, InvFlowRibbonControl> RibbonDictionary { get; } = new Dictionary<string, InvFlowRibbonControl>();

        public InvFlowRibbonControl ActiveRibbon { get; private set; }

        public string RibbonName => ActiveRibbon?.Id;

        protected abstract MultipleRibbonsPanel GetRibbonPanel();

        protected abstract string[] GetOEMRibbonNames();

        protected abstract IntPtr[] GetOEMRibbonXamlDataPtrs();

        protected abstract int[] GetOEMRibbonXamlDataLengths();

        /// <summary>Reads the host's ribbons (UTF-8 XAML in native buffers) into the page's panel; false when the host gave none.</summary>
        public bool LoadRibbons()
        {
            MultipleRibbonsPanel panel = GetRibbonPanel();
            IntPtr[] data = GetOEMRibbonXamlDataPtrs();
            int[] lengths = GetOEMRibbonXamlDataLengths();
            if (panel == null || data == null || lengths == null)
            {
                return false;
            }
            for (int i = 0; i < data.Length && i < lengths.Length; i++)
            {
                var bytes = new byte[lengths[i]];
                Marshal.Copy(data[i], bytes, 0, bytes.Length);
                var ribbon = XamlReader.Load(new MemoryStream(bytes)) as InvFlowRibbonControl;
                if (ribbon != null)
                {
                    RibbonDictionary[ribbon.Id] = ribbon;
                    panel.Children.Add(ribbon);
                }
            }
            return RibbonDictionary.Count > 0;
        }

        public InvFlowRibbonControl GetRibbon(string ribbonName)
        {
            InvFlowRibbonControl ribbon;
            return ribbonName != null && RibbonDictionary.TryGetValue(ribbonName, out ribbon) ? ribbon : null;
        }

        /// <summary>Shows the ribbon of that name (the others are hidden).</summary>
        public void SetActiveRibbon(string ribbonName)
        {
            ActiveRibbon = GetRibbon(ribbonName) ?? ActiveRibbon;
            foreach (InvFlowRibbonControl ribbon in RibbonDictionary.Values)
            {
                ribbon.Visibility = ribbon == ActiveRibbon ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public void SetActiveRibbonTab(string tabId)
        {
            RibbonTab tab = ActiveRibbon?.FindTab(tabId);
            if (tab != null)
            {
                ActiveRibbon.ActiveTab = tab;
            }
        }

        public bool IsRibbonTabAvailable(string tabId)
        {
            RibbonTab tab = ActiveRibbon?.FindTab(tabId);
            return tab != null && tab.IsVisible;
        }

        /// <summary>Applies the user's saved customization (the ribbons' toolbars and custom panels) to every ribbon.</summary>
        public void InitializeRibbonCustomization(XmlDocument document)
        {
            InvRibbonPersistMgr.Instance.LoadRibbonSettings(document);
            foreach (InvFlowRibbonControl ribbon in RibbonDictionary.Values)
            {
                ribbon.UpdateItemsInCustomizedPanel();
            }
        }

        /// <summary>Shows the ribbons anew after a customization: panels laid out again, tabs and panels restored as asked.</summary>
        public void RestoreRibbonInterface(bool restoreTabs, bool restorePanels, bool restoreQat, bool reflow)
        {
            foreach (InvFlowRibbonControl ribbon in RibbonDictionary.Values)
            {
                ribbon.UpdateItemsInCustomizedPanel();
                if (reflow)
                {
                    ribbon.ReflowTabs();
                }
            }
        }

        /// <summary>Puts the ribbons back as the host made them: the user's customization is dropped.</summary>
        public void ResetRibbon()
        {
            InvRibbonPersistMgr.Instance.ClearQATStates();
            ResetRibbonLayout();
        }

        public void ResetRibbonLayout()
        {
            FlowRibbonControl.SetNeedToReflowAllRibbons();
            foreach (InvFlowRibbonControl ribbon in RibbonDictionary.Values)
            {
                ribbon.ReflowTabs();
            }
        }

        /// <summary>The system's icon colour changed: the ribbons' images are read again.</summary>
        public void OnSysIconColorChanged()
        {
            SysIconColorChanged?.Invoke();
        }

        private static AppFrameSearch s_searchTextBox;

        /// <summary>The frame's search box.</summary>
        public static AppFrameSearch GetSearchTextBox()
        {
            return s_searchTextBox ?? (s_searchTextBox = new AppFrameSearch());
        }

        private static readonly ToolTipHelpHandler s_toolTipHelpHandler = new ToolTipHelpHandler();

        public static ToolTipHelpHandler GetToolTipHelpHandler()
        {
            return s_toolTipHelpHandler;
        }
    }
}
