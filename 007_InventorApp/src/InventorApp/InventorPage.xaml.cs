/*
 * Hosts the ribbon page defined in XAML and can cut its panel down to an OEM subset. The
 * RibbonPanel getter finds the panel by name the first time it is read. On every read it asks
 * CommonPage.RibbonMessageHandler for OEM ribbon names, XAML data pointers and lengths, stores
 * them in fields, and removes each InvFlowRibbonControl whose Id is not among the names. The three
 * OEM overrides only return those stored arrays, so they hold whatever the latest getter call
 * fetched.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.InvAIRLookResources;

using InvAIRLookContent = Autodesk.Inventor.InvAIRLookContent;
using Autodesk.InventorBuilder;

namespace InventorApp
{
    public partial class InventorPage : CommonPage
    {
        public InventorPage(IRibbonMessages ribbonMessages, int iIconColorTheme, int iRibbonAppearance, int iColorTheme)
            : base(ribbonMessages, iIconColorTheme, iRibbonAppearance, iColorTheme)
        {
            InitializeComponent();
        }

        /// <summary>
        /// These three arrays are filled only inside the RibbonPanel getter, and they are refreshed
        /// on every read of it.
        /// </summary>
        private string[] oemRibbonNames;
        private IntPtr[] oemRibbonXamlDataPtrs;
        private int[] oemRibbonXamlDataLengths;

        static InventorPage()
        {
            // The context menu on ribbon tabs is turned on only when the environment variable is
            // exactly "1". This is checked once per process, when the type is first used.
            InvFlowRibbonControl.ShowTabContextMenu(System.Environment.GetEnvironmentVariable("InventorRibbonShowTabContextMenu") == "1");

        }

        protected override MultipleRibbonsPanel GetRibbonPanel()
        {
            return this.RibbonPanel;
        }

        public MultipleRibbonsPanel RibbonPanel
        {
            get
            {
                // fetch the ribbon panel, with the registration we have done.
                if (m_ribbonPanel == null)
                {
                    // FindName looks up the element named in XAML. The cache is left null if that
                    // name is missing or belongs to some other type.
                    Object ribbonPanelObj = this.FindName("m_ribbonPanel");
                    if (ribbonPanelObj != null && ribbonPanelObj is MultipleRibbonsPanel)
                    {
                        m_ribbonPanel = ribbonPanelObj as MultipleRibbonsPanel;
                    }
                }


                // remove ribbons that are not among the OEM ribbon names.
                CommonPage.RibbonMessageHandler.GetOEMRibbons(out oemRibbonNames, out oemRibbonXamlDataPtrs, out oemRibbonXamlDataLengths);
                // An empty name list means no filtering, so every ribbon declared in XAML stays.
                if (oemRibbonNames.Length > 0)
                {
                    // The children are copied into an array first because removing items while
                    // looping over the live Children collection would break that loop.
                    Object[] children = new Object[m_ribbonPanel.Children.Count];
                    m_ribbonPanel.Children.CopyTo(children, 0);
                    foreach (Object child in children)
                    {
                        if (child is InvFlowRibbonControl)
                        {
                            var ribbon = child as InvFlowRibbonControl;
                            // Array.IndexOf matches with string equality, which is ordinal and
                            // case-sensitive. For example, an Id of "Part" is dropped if the list
                            // holds only "part".
                            if (Array.IndexOf(oemRibbonNames, ribbon.Id) < 0)
                            {
                                m_ribbonPanel.Children.Remove(ribbon);
                            }
                        }
                    }
                }


                return m_ribbonPanel;
            }

        }

        /// <summary>
        /// This returns null until RibbonPanel has been read at least once.
        /// </summary>
        protected override string[] GetOEMRibbonNames()
        {
            return oemRibbonNames;
        }


        protected override IntPtr[] GetOEMRibbonXamlDataPtrs()
        {
            return oemRibbonXamlDataPtrs;
        }

        protected override int[] GetOEMRibbonXamlDataLengths()
        {
            return oemRibbonXamlDataLengths;
        }
    }
}
