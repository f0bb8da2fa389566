/*
 * Feeds a left-docked toolbar tray with one toolbar, looked up by key in Module.ToolbarResources,
 * and rebuilds it lazily. Setting ToolbarSourceKey or calling SetBackgroundColor only raises a
 * pending flag. The next DoUpdateUI call then clears and refills Items from the key and reports
 * that the tray changed. For trays built for Inventor commands, DoUpdateUI also asks
 * UpdateUIHelper for command state and matches each button's visibility to its availability. A
 * type-wide handler reloads button images across every toolbar resource when the system icon color
 * changes, and gives the assembly filter toolbar its own images.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;


namespace Autodesk.Inventor.InvAIRLookContent
{
    #region class InvToolbarTraySource
    //////////////////////////////////////////////////////////////////////////////
    /// \brief A data provider for Autodesk.Inventor.InvAIRLookContent.InvToolbar
    /// 
    internal class InvToolbarTraySource : ToolBarTraySource
    {
        #region Constructor

        /// <summary>
        /// Runs once for the type, so a single handler serves every tray and works on the shared
        /// resource dictionary rather than on any one instance.
        /// </summary>
        static InvToolbarTraySource()
        {
            CommonPage.SysIconColorChanged += OnSysIconColorChanged;
        }
        ///////////////////////////////////////////////////////////////////////
        /// \brief Constructor
        /// 
        public InvToolbarTraySource(bool bIsInvCmd)
            : base(ToolBarTrayLocation.Left, 0)
        {
            // Only command trays get the visibility pass in DoUpdateUI.
            IsInvCmd = bIsInvCmd;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Active and inactive states share one brush, so the tray looks the same either way. The
        /// pending flag makes the next DoUpdateUI rebuild Items.
        /// </summary>
        public void SetBackgroundColor(System.Windows.Media.Color clr)
        {
            SolidColorBrush br = new SolidColorBrush(clr);
            Theme.ActiveBrush = br;
            Theme.InactiveBrush = br;
            mPendingUpdateToolbarSource = true;
        }
        public string ToolbarSourceKey
        {
            get
            {
                return mToolbarSourceKey;
            }
            set
            {
                // The comparison ignores case under the current culture, so setting "Filter" and
                // then "filter" keeps the stored value and triggers no rebuild.
                if (!string.Equals(mToolbarSourceKey, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    mToolbarSourceKey = value;
                    if (!mPendingUpdateToolbarSource)
                    {
                        mPendingUpdateToolbarSource = true;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the tray changed, either after a rebuild or when the visibility pass
        /// found a changed command. The flag is cleared after rebuilding, so later calls skip the
        /// rebuild until the key or color is set again.
        /// </summary>
        public bool DoUpdateUI(UpdateUIHelper helper)
        {
            bool bRequireUpdateToolbarSource = false;

            if (mPendingUpdateToolbarSource)
            {
                _UpdateToolbarSource();
                bRequireUpdateToolbarSource = true;
                mPendingUpdateToolbarSource = false;
            }
            if (IsInvCmd)
            {
                UpdateVisibility(helper, ref bRequireUpdateToolbarSource);
            }
            return bRequireUpdateToolbarSource;
        }
        #endregion

        #region Private methods

        ///////////////////////////////////////////////////////////////////////
        private void UpdateVisibility(UpdateUIHelper helper, ref bool bRequireUpdateStatusbarToolbarSize)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                ToolBarSource toolbarSource = Items[i];


                bool dirty;
                // dirty comes back true when the helper changed something among these items; only
                // then are the items' visibilities rechecked.
                helper.FindAndUpdateCmd(toolbarSource.Items, false, out dirty);

                if (dirty) // set via update method
                {
                    for (int j = 0; j < toolbarSource.Items.Count; j++)
                    {
                        RibbonItem item = toolbarSource.Items[j];

                        // IsVisible is written only when it differs from availability, so
                        // unchanged items are left untouched.
                        if (InvControls.GetItemAvailable(item) != item.IsVisible)
                        {
                            item.IsVisible = InvControls.GetItemAvailable(item);
                        }

                    }

                    if (!bRequireUpdateStatusbarToolbarSize)
                    {
                        bRequireUpdateStatusbarToolbarSize = true;
                    }
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////
        private void _UpdateToolbarSource()
        {
            // clear resources
            Items.Clear();

            // A null or empty key, or a key whose resource is not a ToolBarSource, leaves the tray
            // empty after the clear above. Items never holds more than one toolbar.
            if (!string.IsNullOrEmpty(mToolbarSourceKey))
            {
                Object o = Module.ToolbarResources[mToolbarSourceKey];
                ToolBarSource toolBar = o as ToolBarSource;

                if (toolBar != null)
                {
                    foreach(RibbonItem item in toolBar.Items)
                    {
                        InvFlowRibbonUtil.InitializeButton(item, false);
                    }

                    SetFilterButtonImage(toolBar);

                    Items.Add(toolBar);
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////
        private static void OnSysIconColorChanged()
        {
            // Goes over every toolbar resource, not only ones currently shown.
            // SetFilterButtonImage runs after the generic reload, so the filter toolbar's own
            // images are the ones left in place.
            foreach (ToolBarSource setup in Module.ToolbarResources.Values)
            {
                InvFlowRibbonUtil.ReLoadButtonImages(setup.Items);
                SetFilterButtonImage(setup);
            }
        }

        //-----------------------------------------------------------------------
        // Change the filter button image
        private static void SetFilterButtonImage(ToolBarSource source)
        {
            // Only the toolbar with Id "AssemblyModelFilter" is changed. For each button, the
            // image name is read from ToolbarResDict under the button's Id and joined to the
            // toolbar image path. Buttons without an entry keep their current image.
            if (source != null && "AssemblyModelFilter".Equals(source.Id))
            {
                foreach (RibbonCommandItem button in source.Items)
                {
                    string strResId = Module.ToolbarResDict[button.Id] as string;
                    if (!string.IsNullOrEmpty(strResId))
                    {
                        strResId = InvToolbarManager.GetToolbarImagePath() + strResId;

                        //only change the image for filter button
                        button.Image = new BitmapImage(new Uri(strResId, UriKind.RelativeOrAbsolute));
                        // LargeImage is cleared so the button carries only the new small image.
                        button.LargeImage = null;
                    }
                }
            }
        }
        #endregion

        #region Data members
        /// <summary>
        /// Set by key or color changes and consumed by DoUpdateUI.
        /// </summary>
        private bool mPendingUpdateToolbarSource = false;
        private string mToolbarSourceKey = null;
        private bool IsInvCmd = false;
        #endregion
    }
    #endregion
}
