/*
 * Bridges ribbon UI events to the host application. Most methods pass their arguments to
 * ContentUtil.RibbonMessageHandler, through the RibbonMessageHandler property, or to
 * ContentUtil.RibbonTerm, and return the answer unchanged. A few methods add logic of their own:
 * combo selections are routed by the combo's runtime type, the iFeature gallery is refilled in
 * place from arrays the host returns, and the built-in command check adds four fixed command
 * names. The class has no instance fields, so shared state lives behind the ContentUtil handlers
 * and CommonPage.Instance.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Autodesk.Windows;

using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;

namespace Autodesk.Inventor.InvAIRLookContent
{
    // This class should not have a state, because we want each LookID to send activities to the same instance of
    // BridgeCommandHandler.
    //
    public class BridgeCommandHandler : InvInternalCmdHandler
    {
        /// <summary>
        /// Read from ContentUtil on each access rather than cached, so every call reaches whatever
        /// handler ContentUtil holds at that moment.
        /// </summary>
        protected IRibbonMessages RibbonMessageHandler
        {
            get
            {
                return ContentUtil.RibbonMessageHandler;
            }
        }

        #region Ribbon Messages

        public void SetRibbonDockState(int state)
        {
            RibbonMessageHandler.SetRibbonDockState(state);
        }

        public void SetRibbonAppearance(int ribbonAppearance)
        {
            // The integer is cast straight to the FlowRibbon enum; C# enum casts do no range
            // check, so a value with no matching member is passed on unchanged.
            Autodesk.Ribbon.FlowRibbon.RibbonAppearance appearance = (Autodesk.Ribbon.FlowRibbon.RibbonAppearance)ribbonAppearance;
            Autodesk.Ribbon.FlowRibbon.FlowRibbonControl.SetRibbonAppearance(appearance);
        }

        public void RibbonSizeChanged(Size previousSize, Size newSize)
        {
            // The active ribbon must be a RibbonControl or the cast throws; its Dock value reaches
            // the host as an int, together with both sizes.
            int dock = (int)((RibbonControl)CommonPage.Instance.ActiveRibbon).Dock;
            RibbonMessageHandler.RibbonSizeChanged(dock, previousSize, newSize);
        }

        public bool AllowCommandPropertyDialog()
        {
            return RibbonMessageHandler.AllowCommandPropertyDialog();
        }

        //
        // Diagnostics related methods

        public bool CommandDiagnostics(string internalCmd)
        {
            return RibbonMessageHandler.CommandDiagnostics(internalCmd);
        }

        /// <summary>
        /// Order matters: the three specific combo types are tested first and each returns early,
        /// so only a combo matching none of them reaches the generic OnRibbonComboSelection.
        /// </summary>
        public virtual void RibbonComboSelectionChanged(string strUID, string[] Items, int nCount, int nSelectedItem, RibbonItem ComboItem)
        {
            if (ComboItem is InvFlowRibbonSketchLineCombo)
            {
                RibbonMessageHandler.OnRibbonSketchLineComboSelection(strUID, nSelectedItem);
                return;
            }
            else if (ComboItem is InvFlowRibbonLayerCombo)
            {
                RibbonMessageHandler.OnRibbonStyleComboSelection(strUID, Items, nCount, nSelectedItem, true/* is Layer*/);
                return;
            }
            else if (ComboItem is InvFlowRibbonColorCombo)
            {
                RibbonMessageHandler.OnRibbonStyleComboSelection(strUID, Items, nCount, nSelectedItem, false/* is Layer*/);
                return;
            }

            RibbonMessageHandler.OnRibbonComboSelection(strUID, Items, nCount, nSelectedItem);
            return;
        }

        public virtual void RibbonMenuItemCheckListSelectionChanged(string checkListId, string selectedItemName, string selectedItemId)
        {
            RibbonMessageHandler.OnRibbonMenuItemCheckListSelectionChanged(checkListId, selectedItemName, selectedItemId);
        }

        public virtual void LayerComboVisiblityChanged(string strLayer)
        {
            RibbonMessageHandler.LayerComboVisiblityChanged(strLayer);
        }

        public virtual void OnCloseLayerComboList()
        {
            RibbonMessageHandler.OnCloseLayerComboList();
        }

        public void OnOpenRibbonComboList(InvFlowRibbonComboBox combo)
        {
            // The host is told the combo's Id first, and only then does the combo update its own
            // content.
            RibbonMessageHandler.OnOpenRibbonComboList(combo.Id);
            combo.DoIdleUpdateContent(); // If need, load content.
        }

        public void OnOpenRibbonMenuItemCheckList(string strUID, ref string[] itemNames, ref string[] itemIds, ref int nSelectedItem)
        {
            // The parameters are ref here, but the host fills them as out parameters, so any
            // values the caller passes in are replaced rather than read.
            RibbonMessageHandler.OnOpenRibbonMenuItemCheckList(strUID, out itemNames, out itemIds, out nSelectedItem);
        }

        public void OnRibbonComboLostKeyboardFocus(string strUID, string strItemText, ref int nSelectedItem)
        {
            // nSelectedItem is overwritten by the host as an out value; its incoming value is not
            // used.
            RibbonMessageHandler.OnRibbonComboLostKeyboardFocus(strUID, strItemText, out nSelectedItem);
        }

        public virtual bool RibbonListButtonDropDownOpened(RibbonListButton listButton)
        {
            // Refreshes the command items in the drop-down before it shows. Both the opened and
            // closed handlers return true unconditionally.
            UpdateUIHelper.Instance.FindAndUpdateCmd(listButton.Items, false);
            return true;
        }
        public virtual bool RibbonListButtonDropDownClosed(RibbonListButton listButton)
        {
            return true;
        }

        public virtual void InitializeSketchCombos()
        {
            RibbonMessageHandler.OnInitializeSketchCombos();
        }

        /// <summary>
        /// Does nothing in this class; because it is virtual, a derived handler can override it to
        /// set up a combo.
        /// </summary>
        public virtual void InitializeRibbonCombo(InvFlowRibbonComboBox combo)
        {
        }

        public virtual bool OnProgressiveToolTipOpened(string cmdName)
        {
            return RibbonMessageHandler.OnProgressiveToolTipOpened(cmdName);
        }

        public virtual void OnOpenRibbonGallery(InvFlowRibbonGallery gallery)
        {
            // Only iFeature galleries are handled here; any other gallery opens without changes.
            if (gallery is InvFlowRibboniFeatureGallery)
            {
                OnOpenRibboniFeatureGallery(gallery as InvFlowRibboniFeatureGallery);
            }
        }

        /// <summary>
        /// Rebuilds the gallery in place from the host's lists. Existing items are reused by
        /// position, missing ones are appended, and surplus ones are removed from the end. Example:
        /// with 5 items shown and 3 returned, items 0 to 2 are rewritten, then indices 4 and 3 are
        /// removed.
        /// </summary>
        private void OnOpenRibboniFeatureGallery(InvFlowRibboniFeatureGallery gallery)
        {
            string[] itemNames = new string[0];
            string[] itemIds = new string[0];
            IntPtr pIcons = IntPtr.Zero;
            int[] iImages = new int[0];

            // The returned arrays are read by the same index i, so itemIds and iImages must be at
            // least as long as itemNames; iImages holds indices into the image list pIcons.
            RibbonMessageHandler.AvailableiFeatures(out itemNames, out itemIds, out pIcons, out iImages);

            // The host's count decides the final size of the gallery; zero names empties it
            // through the removal loop below.
            int newItemCount = itemNames.Length;

            int oldItemCount = gallery.Items.Count;

            for (int i = 0; i < newItemCount; i++)
            {
                RibbonItem item;
                if (i < oldItemCount)
                {
                    // A reused slot is read with an as cast; the property writes that follow need
                    // each existing gallery item to be a RibbonItem.
                    item = gallery.Items[i] as RibbonItem;
                }
                else
                {
                    item = new InvFlowRibbonCommandItem();
                    gallery.Items.Add(item);
                }

                item.Id = itemIds[i];
                item.Text = itemNames[i];
                // Each icon handle is converted to a BitmapSource and then destroyed on the next
                // lines, so one handle is released per item; the same image also serves as the
                // large image.
                IntPtr hIcon = InvUtil.ImageList_GetIcon(pIcons, iImages[i]);
                item.Image = InvUtil.GetBitmapSourceFromHIcon(hIcon);
                InvUtil.DestroyIcon(hIcon);

                item.LargeImage = item.Image;
                item.HelpTopic = "PartiFeatureInsertGallery";
            }

            // Removal runs from the highest index down, so the indices still to be removed stay
            // valid as items shift.
            if (newItemCount < oldItemCount)
            {
                // Remove the rest of the items.
                for (int i = (oldItemCount - 1); i >= newItemCount; --i)
                {
                    gallery.Items.RemoveAt(i);
                }
            }
        }

        public virtual void OnOpenWindows(ref string[] Docs, ref bool[] newFlags)
        {
            // The ref arrays are filled by the host's out parameters; whatever the caller passed
            // in is discarded.
            RibbonMessageHandler.OpenWindows(out Docs, out newFlags);
        }

        public virtual void OnOpenDocument(string strDoc)
        {
            RibbonMessageHandler.OpenDocument(strDoc);
        }

        #endregion

        #region Ribbon Active GUI Command Handling

        public virtual void PreExecuteCommand()
        {
            ContentUtil.RibbonTerm.DisableRibbonWindows();
        }

        /// <summary>
        /// Command id of the floating ribbon switch, which ExecuteCommand refuses to run. It is
        /// protected and static, so all instances and derived classes share it.
        /// </summary>
        protected static string s_ribbonSelectorId = "ID_RibbonSelector";

        /// <summary>
        /// For any other command, the sub-id is stored in AppFileBrowser.SubId before the command
        /// runs, so it is in place during execution. For the selector id nothing runs and false is
        /// returned.
        /// </summary>
        public virtual bool ExecuteCommand(string internalCmd, string sSubId)
        {
            // Special case, to avoid tab name localized differences, we use constant "ID_RibbonSelector" for floating ribbon switch
            if (internalCmd != s_ribbonSelectorId) // ID is defined at InvFlowRibbonSelector.cs
            {
                InvAIRLookContent.AppMenu.AppFileBrowser.SubId = sSubId;
                return ContentUtil.RibbonTerm.ExecuteCommand(internalCmd);
            }
            return false;
        }

        public virtual bool ExecuteIntCommand(int nId)
        {
            // Integer-id commands go straight to RibbonTerm; no sub-id is stored on this path.
            return ContentUtil.RibbonTerm.ExecuteIntCommand(nId);
        }

        /// <summary>
        /// Only the checked state is wanted here: the visibility and label outputs are thrown away.
        /// The return value is the host's enabled result, not the checked flag.
        /// </summary>
        public bool InvToggleIsChecked(string internalCmd, ref bool isChecked)
        {
            int isVisible;
            string label;

            return RibbonMessageHandler.IsCommandEnabled(internalCmd, out isChecked, out isVisible, out label);
        }

        public bool IsCommandEnabled(string strInternalName, out bool bIsActive, out int isVisible, out string label)
        {
            return RibbonMessageHandler.IsCommandEnabled(strInternalName, out bIsActive, out isVisible, out label);
        }

        public bool IsDropDownCommandActive(string strInternalName)
        {
            return RibbonMessageHandler.IsDropDownCommandActive(strInternalName);
        }

        public bool RibbonComboNeedsUpdate(string strInternalName)
        {
            return RibbonMessageHandler.RibbonComboNeedsUpdate(strInternalName);
        }

        public void GetShortcut(string internalCmd, ref string shortcut, bool bLookupAccel)
        {
            RibbonMessageHandler.GetShortcut(internalCmd, ref shortcut, bLookupAccel);
        }

        public bool GetRedoTarget(ref string txnName)
        {
            return RibbonMessageHandler.GetRedoTarget(ref txnName);
        }

        public bool GetUndoTarget(ref string txnName)
        {
            return RibbonMessageHandler.GetUndoTarget(ref txnName);
        }

        public bool IsAssemblyAvailable()
        {
            return RibbonMessageHandler.IsAssemblyAvailable();
        }

        public bool IsDrawingAvailable()
        {
            return RibbonMessageHandler.IsDrawingAvailable();
        }

        public int GetApplicationType()
        {
            return RibbonMessageHandler.GetApplicationType();
        }

        public bool GetConstructionEnvironmentEnabledFlag()
        {
            return RibbonMessageHandler.GetConstructionEnvironmentEnabledFlag();
        }

        public bool HavePrimaryAddin()
        {
            return RibbonMessageHandler.HavePrimaryAddin();
        }

        public void GetMainFrameSize(ref Size size)
        {
            RibbonMessageHandler.GetMainFrameSize(ref size);
        }
        #endregion //

        public void ActivateRibbonTab(string tabTitle)
        {
            RibbonMessageHandler.RecordCIP_ActivateRibbonTab(tabTitle);
        }

        public void RibbonButtonClick(string internalCmd)
        {
            // The active ribbon is cast to FlowRibbonControl for its Id and to RibbonControl for
            // its active tab title; either cast throws on a mismatched type, and a null ActiveTab
            // would throw too.
            string panelId = ((Autodesk.Ribbon.FlowRibbon.FlowRibbonControl)CommonPage.Instance.ActiveRibbon).Id;
            string tabCaption = ((RibbonControl)CommonPage.Instance.ActiveRibbon).ActiveTab.Title;
         
            RibbonMessageHandler.RecordCIP_RibbonButtonClick(panelId, tabCaption, internalCmd);
        }

        public void SecondLevelToolTipAccess(string internalCmd)
        {
            RibbonMessageHandler.RecordCIP_SecondLevelToolTipAccess(internalCmd);
        }

        public void HelpAccess(string internalCmd)
        {
            RibbonMessageHandler.RecordCIP_HelpAccess(internalCmd);
        }

        public bool AppearanceChanged(int appearance)
        {
            // Returns true whatever the host does with the appearance; RecordCIP_RibbonAppearance
            // below follows the same pattern.
            RibbonMessageHandler.AppearanceChanged(appearance);
            return true;
        }

        public bool RecordCIP_RibbonAppearance(int ribbonAppearance)
        {
            RibbonMessageHandler.RecordCIP_RibbonAppearance(ribbonAppearance);
            return true;
        }

        public void TogglePanelVisibility(string panelName, bool hidePanel)
        {
            RibbonMessageHandler.RecordCIP_TogglePanelVisibility(panelName, hidePanel);
        }

        // New method CIP. It connect to InvDocuemntBase.GetWrappedCommandName that getting ribbon command to tooltip.
        //   The Wrapper Cmd is used during the execution of an all text command.  The ribbon command will be looked up
        //   and its tool tip will be accessed.  This allows for Description Text functions to be used in all text commands.
        //   Example: please see the front to back command dialog.
        public void GetWrappedCommandName (string wrapperCmdName, ref string wrappedCmdName)
        {
            // wrappedCmdName is passed by ref, so the host may leave the caller's value in place
            // or replace it.
            RibbonMessageHandler.GetWrappedCommandName(wrapperCmdName, ref wrappedCmdName);
        }


        public bool IsDebugTypeEnabled(DebugVisibilityType debugType)
        {
            // The enum travels to the host as its underlying integer value.
            return RibbonMessageHandler.IsDebugTypeEnabled((int)debugType);
        }
        
        public void ShowHelpByIndex(string strHelpIndex)
        {
            RibbonMessageHandler.ShowHelpByIndex(strHelpIndex);
        }

        public void NotifyAddInHelp(string cmdInternalName)
        {
            RibbonMessageHandler.NotifyAddInHelp(cmdInternalName);
        }

        public bool IsCommandBuildIn(string cmdInternalName)
        {
            // A command counts as built in if the host says so or if its name is one of four fixed
            // names checked here. The host is asked first, and the || chain stops at the first
            // true.
            return RibbonMessageHandler.IsCommandBuildIn(cmdInternalName) ||
                   cmdInternalName == "Switch_Windows" ||
                   cmdInternalName == "AppUserInterfaceCmd" ||
                   cmdInternalName == "AppObjectVisibilityCmd" ||
                   cmdInternalName == "AppHighlightNewSplit";
        }

        public bool IsProduction()
        {
            return RibbonMessageHandler.IsProduction();
        }

        public void GetDockableWindowsInfo(ref string[] clientId, ref string[] internalName, ref string[] displayName, ref string[] toolTip)
        {
            // The four ref arrays are replaced by the host's out arrays. They are expected to
            // describe the same windows in parallel, one entry per window.
            RibbonMessageHandler.DockableWindows(out clientId, out internalName, out displayName, out toolTip);
        }

        public bool IsAddInCmdHelpInMain(string cmdInternalName)
        {
            return RibbonMessageHandler.IsAddInCmdHelpInMain(cmdInternalName);
        }

        public bool UpdateRibbonToolTipForCustomizeItem(Autodesk.Windows.RibbonItem item)
        {
            // Tooltips for customized items come from APISupport.Instance, not the message
            // handler; the next method asks the same object whether a tooltip is already cached.
            return APISupport.Instance.UpdateRibbonToolTipForCustomizeItem(item);
        }

        public bool IsRibbonToolTipForCustomizeItemCached(string cmdInternalName)
        {
            return APISupport.Instance.IsRibbonToolTipForCustomizeItemCached(cmdInternalName);
        }


        public bool UpdateRibbonLayerComboUI(string strInternalName,
            out bool bNeedsUpdate, 
            out int nItemsCount, 
            out bool[] VisibleItems, 
            out System.Windows.Media.Color[] ItemColors,
            out string[] Items,
            out bool[] IsRealLayerArray,
            out int nSelectedItem)
        {
            // Every output is assigned by the host call, so this method returns the host's result
            // and arrays unchanged.
            return RibbonMessageHandler.UpdateRibbonLayerComboUI(strInternalName,
                            out bNeedsUpdate, out nItemsCount, out VisibleItems,
                            out ItemColors, out Items, out IsRealLayerArray, out nSelectedItem);
        }

        public bool UpdateRibbonComboUI(string strInternalName, out bool bNeedsUpdate, out int nItemsCount,
                                        out string[] Items, out IntPtr ComboImage, out int nSelectedItem,
                                        out string strTooltip)
        {
            // ComboImage comes back as a raw IntPtr handle; turning it into an image is left to
            // the caller.
            return RibbonMessageHandler.UpdateRibbonComboUI(strInternalName, out bNeedsUpdate, out nItemsCount,
                                        out Items, out ComboImage, out nSelectedItem, out strTooltip);
        }

        public bool UpdateRibbonColorComboUI(string strInternalName,
            out bool bUpdated,
            out string[] Items,
            out string[] ItemTextures,
            out int nSelectedItem,
            out string strTooltip)
        {
            return RibbonMessageHandler.UpdateRibbonColorComboUI(strInternalName, out bUpdated,
                            out Items, out ItemTextures, out nSelectedItem, out strTooltip);
        }

        public void DoInitializeSketchCombos()
        {
            // Same host call as InitializeSketchCombos, but this method is not virtual, so
            // overriding InitializeSketchCombos does not change it.
            RibbonMessageHandler.OnInitializeSketchCombos();
        }

        public bool UpdateRibbonLineComboUI(string strInternalName, out bool bNeedsUpdate,
            out string[] Items, out IntPtr[] ItemImages, ref int nLastTransfered, out int nSelectedItem)
        {
            // The host method takes nLastTransfered before the output arrays, so the argument
            // order differs from this method's signature. It is passed by ref, so its new value
            // flows back to the caller.
            return RibbonMessageHandler.UpdateRibbonLineComboUI(strInternalName, out bNeedsUpdate,
                        ref nLastTransfered, out Items, out ItemImages, out nSelectedItem);
        }

        public void OnUndoCommandByID(int ID)
        {
            RibbonMessageHandler.OnUndoCommandByID(ID);
        }

        public void OnRedoCommandByID(int ID)
        {
            RibbonMessageHandler.OnRedoCommandByID(ID);
        }

        public void OnHighlightNewSelectVersion(string version)
        {
            // Sent to RibbonTerm rather than the message handler, like command execution.
            ContentUtil.RibbonTerm.OnHighlightNewSelectVersion(version);
        }

        public void GetInventorVersion(out string inventorVer)
        {
            // The host fills a ref string, so it starts out empty. The result is then copied to
            // the out parameter, which C# requires to be assigned before return.
            string ver = string.Empty;
            RibbonMessageHandler.GetInventorVersion(ref ver);
            inventorVer = ver;
        }

        public void GetProductReleaseYear(out string year)
        {
            RibbonMessageHandler.GetProductReleaseYear(out year);
        }
  }
}
