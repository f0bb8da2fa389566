/*
 * Loads commands for custom ribbon panels and sets their icons. Initialize subscribes to the
 * persist manager's CustomPanelLoaded event, which adds each loaded panel to a pending list.
 * LoadCommands asks the ribbon message handler to load each command of a pending panel. The panel
 * leaves the list only when every attempted load succeeds, so a failed panel is tried again by
 * later LoadCommands or LoadAllPanelsCommands calls. Successfully loaded items get icons from the
 * handler and are made available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.macro
{
    internal class MacroCmdsUtil
    {
        private static MacroCmdsUtil mInstance;
        private List<RibbonPanel> mCustomPanelsTobeLoadCommands;

        public static MacroCmdsUtil Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MacroCmdsUtil();
                }
                return mInstance;
            }
        }

        private MacroCmdsUtil()
        { }

        /// <summary>
        /// Must run before panels are loaded, because only panels reported by the event after
        /// subscribing are queued.
        /// </summary>
        public void Initialize()
        {
            InvRibbonPersistMgr.CustomPanelLoaded += new RibbonPersistEventHandler(InvRibbonPersistMgr_CustomPanelLoaded);
        }

        private void InvRibbonPersistMgr_CustomPanelLoaded(object sender, RibbonPersistEventArgs e)
        {
            if (e.RPanel != null)
            {
                AddCustomPanel(e.RPanel);
            }
        }

        /// <summary>
        /// Chooses by Id prefix: "macro", "iLogic.Rule:" and "iLogic.Form:" use the macro icon
        /// path, "ifeature:" uses the iFeature path, and any other or null Id returns false.
        /// </summary>
        public bool FixImageIfNeeded(RibbonItem item)
        {
            if (item.Id == null)
            {
                return false;
            }

            if (IsMacroCmd(item.Id) || IsiLogicItem(item.Id))
            {
                return FixMacroCmdImage(item);
            }
            else if (IsiFeatureCmd(item.Id))
            {
                return FixiFeatureCmdImage(item);
            }
            return false;
        }

        /// <summary>
        /// The list is created on first use. The same panel added twice is stored twice, and a
        /// complete load removes one occurrence.
        /// </summary>
        public void AddCustomPanel(RibbonPanel panel)
        {
            if (mCustomPanelsTobeLoadCommands == null)
            {
                mCustomPanelsTobeLoadCommands = new List<RibbonPanel>();
            }
            mCustomPanelsTobeLoadCommands.Add(panel);
        }

        /// <summary>
        /// Returns false without loading anything when the panel is not pending or no message
        /// handler is available.
        /// </summary>
        public bool LoadCommands(RibbonPanel panel)
        {
            if (mCustomPanelsTobeLoadCommands == null || !mCustomPanelsTobeLoadCommands.Contains(panel))
            {
                return false;
            }

            IRibbonMessages msg = ContentUtil.RibbonMessageHandler;
            if (msg == null)
            {
                return false;
            }

            bool bAllLoaded = true;

            RibbonItemCollection rowGroup = panel.Source.Items;
            foreach (RibbonItem item in rowGroup)
            {
                // Inside a row panel, only rows whose Id has a macro, iLogic or iFeature prefix
                // are loaded, and availability is set on the row panel rather than on the row.
                // Top-level items are loaded for any non-null Id.
                if (item is RibbonRowPanel)
                {
                    RibbonRowPanel rowItem = item as RibbonRowPanel;
                    if (rowItem != null)
                    {
                        foreach (RibbonItem row in rowItem.Items)
                        {
                            //this is for legacy custom panel, the fold panel 
                            //still use Legacy ribbon control classes
                            if (row.Id != null && (IsMacroCmd(row.Id) || IsiLogicItem(row.Id) || IsiFeatureCmd(row.Id)))
                            {
                                // A failure clears the flag, but the loop goes on so the rest of
                                // the panel's items are still attempted.
                                if (!msg.LoadCommandItem(row.Id))
                                {
                                    //if one of them failed, later will try again
                                    if (bAllLoaded)
                                        bAllLoaded = false;
                                }
                                else
                                {
                                    FixImageIfNeeded(row);

                                    //for legacy custom ribbon, need to set the fold panel to visible after loading commands
                                    if (!InvControls.GetItemAvailable(item))
                                    {
                                        InvControls.SetItemAvailable(item, true);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (item.Id != null)
                {
                    if (!msg.LoadCommandItem(item.Id))
                    {
                        //if one of them failed, later will try again
                        if (bAllLoaded)
                            bAllLoaded = false;
                    }
                    else
                    {
                        FixImageIfNeeded(item);

                        //for legacy custom ribbon, need to set the fold panel to visible after loading commands
                        if (!InvControls.GetItemAvailable(item))
                        {
                            InvControls.SetItemAvailable(item, true);
                        }
                    }
                }
            }

            // The list is set back to null when it empties, which LoadCommands and
            // LoadAllPanelsCommands treat as nothing pending.
            if (bAllLoaded)
            {
                mCustomPanelsTobeLoadCommands.Remove(panel);
                if (mCustomPanelsTobeLoadCommands.Count == 0)
                {
                    mCustomPanelsTobeLoadCommands = null;
                }
            }

            return bAllLoaded;
        }

        public void LoadAllPanelsCommands()
        {
            if (mCustomPanelsTobeLoadCommands == null)
            {
                return;
            }

            // Walks backwards because LoadCommands may remove the current panel: with three
            // pending panels, removing index 2 leaves indexes 1 and 0 still valid, and the list
            // becomes null only after index 0.
            for (int i = mCustomPanelsTobeLoadCommands.Count - 1; i >= 0; i--)
            {
                LoadCommands(mCustomPanelsTobeLoadCommands[i]);
            }
        }

        /// <summary>
        /// Each icon handle is converted to a bitmap and then destroyed. Only a small icon sets the
        /// result to true; a large icon alone still counts as unfixed.
        /// </summary>
        private bool FixMacroCmdImage(RibbonItem item)
        {
            bool bFixed = false;

            if (item != null && item.Id != null)
            {
                IntPtr img = ContentUtil.RibbonMessageHandler.GetCommandIcon(item.Id, false);
                if (img != IntPtr.Zero)
                {
                    item.Image = InvUtil.GetBitmapSourceFromHIcon(img);
                    InvUtil.DestroyIcon(img);

                    bFixed = true;
                }

                img = ContentUtil.RibbonMessageHandler.GetCommandIcon(item.Id, true);
                if (img != IntPtr.Zero)
                {
                    item.LargeImage = InvUtil.GetBitmapSourceFromHIcon(img);
                    InvUtil.DestroyIcon(img);
                }
            }

            return bFixed;
        }

        /// <summary>
        /// Both handles are fetched first, so the small icon can be reused as the large image when
        /// no large icon exists. The small handle is destroyed only after both conversions are
        /// done.
        /// </summary>
        private bool FixiFeatureCmdImage(RibbonItem item)
        {
            bool bFixed = false;

            if (item != null && item.Id != null)
            {
                IntPtr imgSmall = ContentUtil.RibbonMessageHandler.GetCommandIcon(item.Id, false);
                IntPtr imgLarge = ContentUtil.RibbonMessageHandler.GetCommandIcon(item.Id, true);

                if (imgLarge != IntPtr.Zero)
                {
                    item.LargeImage = InvUtil.GetBitmapSourceFromHIcon(imgLarge);
                    InvUtil.DestroyIcon(imgLarge);
                }

                if (imgSmall != IntPtr.Zero)
                {
                    item.Image = InvUtil.GetBitmapSourceFromHIcon(imgSmall);

                    //no large icon, use small as large icon
                    if (imgLarge == IntPtr.Zero)
                    {
                        item.LargeImage = InvUtil.GetBitmapSourceFromHIcon(imgSmall);
                    }

                    InvUtil.DestroyIcon(imgSmall);
                }
            }

            return bFixed;
        }

        /// <summary>
        /// The prefix tests are case-sensitive. "macro" has no separator, so any Id beginning with
        /// those five letters counts, such as "macroX".
        /// </summary>
        private bool IsMacroCmd(string internalName)
        {
            return internalName.StartsWith("macro");
        }

        private bool IsiFeatureCmd(string internalName)
        {
            return internalName.StartsWith("ifeature:");
        }

        private bool IsiLogicItem(string internalName)
        {
            //internalName for iLogic rule and iLogic form
            if (internalName.StartsWith("iLogic.Rule:") ||
                internalName.StartsWith("iLogic.Form:"))
            {
                return true;
            }
            return false;
        }
    }
}
