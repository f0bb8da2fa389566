/*
 * Carries messages in both directions across an IMessageChannel between this ribbon process and
 * its peer. Methods marked as message handlers get typed arguments decoded from an incoming
 * message. When such a handler has a BinaryWriter parameter, it writes a reply whose fields the
 * sender must read back in the same order. The three handlers bound by name in the constructor
 * instead parse their own BinaryReader. The public methods send a named message through
 * _SendMessage and, where they return data, read the reply fields in a fixed order. Most handlers
 * forward to shared singletons or static services, such as the highlight-new manager, the prompter
 * module, the progressive tooltip service and the info center utility, so state lives there rather
 * than in this class.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Windows;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Collections.Generic;
using static Autodesk.Inventor.IPC.Utility;
using Autodesk.Inventor.Prompter;
using Autodesk.Inventor.TaskDialog;
using Autodesk.Inventor.InvAIRLookContent.InvTutorial;
using Autodesk.InvSettingsMigratorUI;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Communication terminal for ribbon dll inside the AIRLook server
    /// </summary>
    class RibbonCommTerm : CommTermEx 
    {
        #region CTor and Dtor
        /// <summary>
        /// Passes the channel to the base terminal, then registers handlers. The three
        /// RegisterHandler calls bind message names to methods with the raw (messageName, reader,
        /// writer) signature, so those methods decode their own argument layout field by field.
        /// </summary>
        public RibbonCommTerm(IMessageChannel outputTransfer) : base(outputTransfer)
        {
            Register();
            RegisterHandler("ShowPrompter", ShowPrompter);
            RegisterHandler("PrompterCustomizationUISet", PrompterCustomizationUISet);
            RegisterHandler("ShowArrowPointerByPoints", ShowArrowPointerByPoints);
        }

        [MessageHandlerEx]
        void SetApplicationFont(string fontFamily, ushort fontSize)
        {
            // Forwards the requested font family and size to the global UI settings, which the
            // rest of the ribbon reads.
            UIGlobal.SetFont(fontFamily, fontSize);
        }

        [MessageHandlerEx]
        void SetUICustomizationFolder(string appDataPath)
        {
            // Stores the customization folder globally; nothing is checked or created here.
            UIGlobal.UICustomizationFolder = appDataPath;
        }

        [MessageHandlerEx]
        void SetPresetsFolderPath(string presetsFolderPath)
        {
            UIGlobal.PresetsFolderPath = presetsFolderPath;
        }

        [MessageHandlerEx]
        void SetHighlight(int highlightNew, bool bOn)
        {
            // The integer is cast to the nested HighlightNew enum, where 1 is PPanel, 2 Ribbon and
            // 3 AutoHide. Any other value matches no branch and the message is ignored.
            HighlightNew highlight = (HighlightNew)highlightNew;
            if (highlight == HighlightNew.PPanel)
            {
                // The panel updater runs only when the flag actually changes, so sending the same
                // state twice does not refresh panels. The updater may be null, hence the
                // conditional invoke.
                if (Autodesk.UIModel.Util.PanelHighlightStates.Instance.IsHighlightPPanel != bOn)
                {
                    Autodesk.UIModel.Util.PanelHighlightStates.Instance.IsHighlightPPanel = bOn;
                    Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.PanelUpdater?.Invoke();
                }
            }
            else if (highlight == HighlightNew.Ribbon)
            {
                // Ribbon highlighting has a single flag on the manager, with no change check or
                // explicit updater call here.
                Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.IsHighlightRibbon = bOn;
            }
            else if (highlight == HighlightNew.AutoHide)
            {
                // Auto-hide is held both in the panel state and in the highlight manager, and both
                // are set so they stay in step.
                Autodesk.UIModel.Util.PanelHighlightStates.Instance.AutoHide = bOn;
                Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.IsAutoHide = bOn;
            }
        }

        [MessageHandlerEx]
        void SetHighlightNewVersion(string strVersion, BinaryWriter replies)
        {
            // Replies with one boolean: whether the manager accepted the string as the comparison
            // version.
            bool retVal = Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.SelectComparisonVersion(strVersion);
            replies._Write(retVal);
        }

        [MessageHandlerEx]
        void GetHighlightNewVersion(BinaryWriter replies)
        {
            // Replies with one string, the raw text of the currently selected comparison version.
            string strCurVersion = Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.SelectedVersion.RawVersionString;
            replies._Write(strCurVersion);
        }

        [MessageHandlerEx]
        void GetRibbonCommandItemIntroducedInVersion(string strInternalName, BinaryWriter replies)
        {
            // Replies with one string, the version the named command was introduced in. An unknown
            // command and a recorded empty version both produce an empty string, so the reader
            // cannot tell them apart.
            var cmdVersionInfo = Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.FindCmdVersionInfo(strInternalName);
            if (cmdVersionInfo != null)
            {
                if (!String.IsNullOrEmpty(cmdVersionInfo.CreatedVersion.RawVersionString))
                {
                    string retVal = cmdVersionInfo.CreatedVersion.RawVersionString;
                    replies._Write(retVal);
                    return;
                }
            }

            replies._Write("");
        }

        [MessageHandlerEx]
        void SetRibbonCommandItemIntroducedInVersion(string strInternalName, string strIntroducedInVersion)
        {
            // Records the introduced-in version for the command;
            // GetRibbonCommandItemIntroducedInVersion reads it back from the same manager.
            Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.AddCmdCreatedVersion(strInternalName, strIntroducedInVersion);
        }


        [MessageHandlerEx]
        void GetRibbonCommandItemLastUpdatedVersion(string strInternalName, BinaryWriter replies)
        {
            // Same reply rule as the introduced-in query: the last updated version, or an empty
            // string when the command is unknown or has none.
            var cmdVersionInfo = Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.FindCmdVersionInfo(strInternalName);
            if (cmdVersionInfo != null)
            {
                if (!String.IsNullOrEmpty(cmdVersionInfo.UpdatedVersion.RawVersionString))
                {
                    string retVal = cmdVersionInfo.UpdatedVersion.RawVersionString;
                    replies._Write(retVal);
                    return;
                }
            }

            replies._Write("");
        }


        [MessageHandlerEx]
        void SetRibbonCommandItemLastUpdatedVersion(string strInternalName, string strUpdatedVersion)
        {
            // Records the last-updated version, the counterpart of
            // GetRibbonCommandItemLastUpdatedVersion.
            Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.AddCmdUpdatedVersion(strInternalName, strUpdatedVersion);
        }

        [MessageHandlerEx]
        void GetRibbonItemImageCached(string strInternalName, BinaryWriter replies)
        {
            // Reply is two booleans in fixed order: first whether the small image is cached, then
            // whether the large one is. The second argument of IsRibbonItemImageCached selects the
            // large image.
            var isImageCached = APISupport.Instance.IsRibbonItemImageCached(strInternalName, false);
            replies._Write(isImageCached);
            var isLargeImageCached = APISupport.Instance.IsRibbonItemImageCached(strInternalName, true);
            replies._Write(isLargeImageCached);
        }


        [MessageHandlerEx]
        void CacheRibbonItemImage(string strInternalName, long hImage, long hLargeImage)
        {
            // Image handles travel on the wire as 64-bit integers and are turned back into IntPtr
            // before caching.
            APISupport.Instance.CacheRibbonItemImage(strInternalName, new IntPtr(hImage), new IntPtr(hLargeImage));
        }

        [MessageHandlerEx]
        void GetAvailableComparisonVersions(BinaryWriter replies)
        {
            // Reply layout is an int count followed by that many version strings. An empty list
            // writes just 0.
            List<string> listVersions = Autodesk.Inventor.InvAIRLookResources.HighlightNewManager.Instance.GetAvailableComparisonVersions();
            replies._Write(listVersions.Count);
            foreach (string strVersion in listVersions)
            {
                replies._Write(strVersion);
            }
        }

        [MessageHandlerEx]
        void RefreshRibbonForComparison()
        {
            // Re-applies ribbon highlighting so items are marked against the currently selected
            // comparison version.
            Autodesk.Inventor.InvAIRLookResources.InvFlowRibbonUtil.HighlightRibbon(true);
        }

        [MessageHandlerEx]
        void CreateShowTabsButton(BinaryWriter replies)
        {
            // The button comes from the theme resources. When the key is missing or is not a
            // Button, the reply is 0, which the reader can test as a failed handle.
            var button = Module.Themes["ShowTabsButton"] as Button;
            if (button == null)
            {
                replies._Write(0);
                return;
            }

            // Clicks on the button are relayed back to the peer through OnShowTabsButtonClick.
            button.Command = new UIModel.UIMRelayCommand(OnShowTabsButtonClick);
            var hostSource = InterOper.CreateHostWindow("ShowTabs", 0);
            hostSource.RootVisual = button;
            // The host window takes the button's own width and height rather than a fixed size.
            hostSource.SizeToContent = SizeToContent.WidthAndHeight;

            // Replies with the native handle of the new host window as a 64-bit value.
            replies._Write(hostSource.Handle.ToInt64());
        }

        [MessageHandlerEx]
        void GetSelectedSubId(BinaryWriter replies)
        {
            // Read-and-clear: the sub id chosen in the file browser is returned once and then
            // reset to empty. A second request without a new selection gets an empty string.
            replies._WriteString(AppMenu.AppFileBrowser.SubId);
            AppMenu.AppFileBrowser.SubId = "";
        }

        [MessageHandlerEx]
        void ResetLayout()
        {
            // The ribbon layout is reset first, then the global reset event fires, so listeners
            // run after the layout itself has been restored.
            CommonPage.Instance.ResetRibbonLayout();
            UIGlobal.fire_UI_ResetLayout();
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_IsOpened(BinaryWriter replies)
        {
            // Replies with one boolean, whether a progressive tooltip is open now.
            replies.Write(ProgressiveTooltipService.IsProgressiveToolTipOpened());
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_Show(string strContentXamlFile, string strTooltipKey)
        {
            ProgressiveTooltipService.Show(strContentXamlFile, strTooltipKey);
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_Close(bool bImmediately)
        {
            ProgressiveTooltipService.Close(bImmediately);
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_GetDelays(BinaryWriter replies)
        {
            // Reply is five values in this order: initial tooltips enabled, initial delay,
            // secondary tooltips enabled, secondary delay, document tab tooltips enabled. The
            // boolean argument false selects the initial tooltip settings and true the secondary
            // ones.
            replies.Write(ProgressiveTooltipService.GetShowToolTips(false));
            replies.Write(ProgressiveTooltipService.GetToolTipDelay(false));
            replies.Write(ProgressiveTooltipService.GetShowToolTips(true));
            replies.Write(ProgressiveTooltipService.GetToolTipDelay(true));
            replies.Write(ProgressiveTooltipService.GetShowDocTabTooltips());
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_SetDelays(bool bEnableTips, int iInitialDelay, bool bShowSecondary, int iSecondaryDelay, bool bShowDocTabTips)
        {
            // Uses the same order as ProgressiveToolTip_GetDelays, so values read from that reply
            // can be sent back unchanged.
            ProgressiveTooltipService.SetShowToolTips(false, bEnableTips);
            ProgressiveTooltipService.SetToolTipDelay(false, iInitialDelay);
            ProgressiveTooltipService.SetShowToolTips(true, bShowSecondary);
            ProgressiveTooltipService.SetToolTipDelay(true, iSecondaryDelay);
            ProgressiveTooltipService.SetShowDocTabToolTips(bShowDocTabTips);
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_SetProperties(string strTitle, string strContent, string strShortcut, string strExpandedContent, long handle)
        {
            // The expanded image arrives as a 64-bit handle and is wrapped as IntPtr.
            ProgressiveTooltipService.SetToolTipProperties(strTitle, strContent, strShortcut, strExpandedContent, new IntPtr(handle));
        }

        [MessageHandlerEx]
        void ProgressiveToolTip_SetPropertiesUri(string strTitle, string strContent, string strShortcut, string strExpandedContent, string strExpandedImageUri)
        {
            // Variant of ProgressiveToolTip_SetProperties that names the expanded image by URI
            // instead of by handle.
            ProgressiveTooltipService.SetToolTipPropertiesUri(strTitle, strContent, strShortcut, strExpandedContent, strExpandedImageUri);
        }

        [MessageHandlerEx]
        void ShowBalloon(string strBalloonKey)
        {
            // Shows a balloon chosen by key; the text comes from InforCenterUtil rather than from
            // this message.
            InforCenterUtil.ShowBalloon(strBalloonKey);
        }

        [MessageHandlerEx]
        void ShowBalloonCustomizedByAPI(string strBalloonTitle, string strBalloonMessage)
        {
            // Shows a balloon whose title and message are supplied directly by the caller.
            InforCenterUtil.ShowBalloonCustomizedByAPI(strBalloonTitle, strBalloonMessage);
        }

        [MessageHandlerEx]
        void InventorLowOnMemory(bool bLow)
        {
            // Passes the low-memory state on to the info center, which may show or clear a notice.
            InforCenterUtil.InventorLowOnMemory(bLow);
        }

        [MessageHandlerEx]
        void InventorClosing()
        {
            InforCenterUtil.InventorClosing();
        }

        [MessageHandlerEx]
        void SetAutoSaveDocument(string strDocTitle)
        {
            InforCenterUtil.SetAutoSaveDocument(strDocTitle);
        }

        [MessageHandlerEx]
        void IsInfoCenterFocused(BinaryWriter outs)
        {
            // Replies with one boolean, whether the info center has keyboard focus.
            outs.Write(InforCenterUtil.IsInfoCenterFocused());
        }

        [MessageHandlerEx]
        void SetDarkSkyLevels(bool isDisconnected, bool isReadOnly)
        {
            // Hides online features according to connection state. The login button and the
            // Exchange and Support Assistant items are visible only when the session is neither
            // disconnected nor read-only, while help topics depend only on being connected. For
            // example, connected and read-only keeps help topics visible but hides Exchange.
            AppFrameSearchManager.SetDarkSkyLevels(isDisconnected, isReadOnly);
            // The cast gives null when the toolbar is not an InfoToolbar. In that case only the
            // search manager is updated.
            var infoToolbar = ComponentManager.InfoCenterToolBar as Autodesk.Internal.InfoCenter.InfoToolbar;
            if (infoToolbar != null)
            {
                var webServicesLoginButton = infoToolbar.WebServicesLoginButton as Autodesk.Internal.InfoCenter.WebServicesLoginButton;
                if (webServicesLoginButton != null)
                    webServicesLoginButton.IsVisible = !(isDisconnected || isReadOnly);

                foreach (var item in infoToolbar.Items)
                {
                    // isVisible stays null for items with other ids, and null keeps the item's
                    // current visibility. Only the three listed items are changed.
                    bool? isVisible = null;
                    // The Id is read through dynamic, so the lookup is resolved at run time on
                    // whatever type each toolbar item has.
                    switch ((item as dynamic)?.Id)
                    {
                        case "AppMenuHelpTopicsCmd":
                            isVisible = !isDisconnected;
                            break;
                        case "ID_IC_ExchangeButton":
                            isVisible = !(isDisconnected || isReadOnly);
                            break;
                        case "ID_IC_SupportAssistantButton":
                            // OEM builds always hide the Support Assistant item, whatever the
                            // connection state.
                            if (!Autodesk.Inventor.InvAIRLookResources.InvApplicationType.IsOEM)
                                isVisible = !(isDisconnected || isReadOnly);
                            else
                                isVisible = false;
                            break;
                    }

                    ((dynamic)item).IsVisible = isVisible ?? ((dynamic)item).IsVisible;
                }
            }
        }

        public List<ArrowPointInfo> GetPointsFromAttribute(string attrName)
        {
            // Asks the peer for the screen points tagged with the named attribute and decodes the
            // counted point list it returns.
            BinaryReader respons = this._SendMessage("GetPointsFromAttribute", new object[] { attrName });
            return _ExtractTutorialArrowPointInfo(respons);
        }

        public List<ArrowPointInfo> GetPointsForBrowserClue(string nodeFullName)
        {
            // Same exchange as GetPointsFromAttribute, keyed by a browser node's full name.
            BinaryReader respons = this._SendMessage("GetPointsForBrowserClue", new object[] { nodeFullName });
            return _ExtractTutorialArrowPointInfo(respons);
        }

        private List<ArrowPointInfo> _ExtractTutorialArrowPointInfo(BinaryReader input)
        {
            // Decodes an int count, then for each point an id string followed by x and y as ints.
            // For example, count 1, id "a", 10, 20 yields one ArrowPointInfo at (10, 20). The same
            // layout is used for peer replies and for the tail of the ShowArrowPointerByPoints
            // message.
            List<ArrowPointInfo> retVal = new List<ArrowPointInfo>();
            int count = input.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                string id = input._ReadString();
                int x = input.ReadInt32();
                int y = input.ReadInt32();
                ArrowPointInfo pointerInfo = new ArrowPointInfo(new Point(x, y), id);
                retVal.Add(pointerInfo);
            }
            return retVal;
        }

        [MessageHandlerEx]
        void ShowButtonIndicator(string strCmdId, string color)
        {
            // Marks the command's ribbon button with an indicator in the given color for the
            // tutorial; CleanButtonIndicator removes it.
            TutorialCommandMgr.Instance.ShowButtonIndicator(strCmdId, color);
        }

        [MessageHandlerEx]
        void CleanButtonIndicator()
        {
            TutorialCommandMgr.Instance.CleanButtonIndicator();
        }

        [MessageHandlerEx]
        void HiddenPoints()
        {
            // Removes every arrow pointer currently shown by the tutorial arrow tool.
            ArrowPointerTool.Instance.HideArrowPointers();
        }

        private void ShowArrowPointerByPoints(string messageName, System.IO.BinaryReader input, System.IO.BinaryWriter output)
        {
            // Raw layout: assembly code, message and title strings, followed by the counted point
            // list.
            string strPointAssemblyCode = input._ReadString();
            string strMessage = input._ReadString();
            string strTitle = input._ReadString();

            List<ArrowPointInfo> points = _ExtractTutorialArrowPointInfo(input);
            // Points carried in the message are shown in model-browser style. If the message
            // carries none, points are fetched from the peer by attribute and shown in canvas
            // style.
            PointerStyleEnum pointerStyle = PointerStyleEnum.InCanvas;
            if (points.Count == 0)
            {
                // An empty assembly code skips the round trip to the peer, leaving the list empty.
                if (!string.IsNullOrEmpty(strPointAssemblyCode))
                    points = GetPointsFromAttribute(strPointAssemblyCode);
            }
            else
            {
                pointerStyle = PointerStyleEnum.ModelBrowser;
            }
            // With no points from either source, nothing is shown and no reply is written.
            if (points.Count > 0)
                ArrowPointerTool.Instance.ShowArrowPointerByPoints(pointerStyle, points, strMessage, strTitle);
        }

        [MessageHandlerEx]
        void SetDocumentTabTutorialColor(string docFileName)
        {
            if (docFileName.Length > 0 && DocTabBar.Find(docFileName, out DocTabBar bar) >= 0)
            {
            }
        }

        [MessageHandlerEx]
        void ShowMigratorSettingsUI(ulong hWndParent, int majorSoftwareVersion, string userAppDataPath, string logFolder, bool verboseOnUnavailable, System.IO.BinaryWriter output)
        {
            // Any exception from creating or showing the migrator is caught below and reported as
            // a count of 0.
            try
            {
                // The bridge routes the migrator's callbacks back to the peer through this
                // terminal while the dialog is open.
                Migrator migratorApp = new Migrator(new InvMigratorBridge(this), majorSoftwareVersion, userAppDataPath);

                // The dialog is shown only when migration is available or the caller asked for
                // verbose behaviour. When it is skipped, the reply still carries whatever events
                // the static Migrator.CIPEvents list holds.
                if (migratorApp.IsMigrationAvailable || verboseOnUnavailable)
                {
                    // The parent handle arrives as ulong and is converted through long to an
                    // IntPtr.
                    migratorApp.ParentWindow = new IntPtr((long)hWndParent);
                    Migrator.LogsFolder = logFolder;
                    var result = migratorApp.ShowDialog();
                    // ShowDialog returns a nullable bool. Only an explicit false cancels with a
                    // count of 0; null falls through to writing the events.
                    if (result == false)
                    {
                        output.Write(0);
                        return;
                    }
                }

                // Write back key&value pairs registration event list back to Inventor
                output.Write(Migrator.CIPEvents.Count);
                // Each event is written as a name string then a value string, after the int count
                // written above.
                foreach (var cip in Migrator.CIPEvents)
                {
                    output._WriteString(cip.Name);
                    output._WriteString(cip.Value);
                }
            }
            catch (Exception)
            {
                // any exception also cause cancel
                output.Write(0);
            }
        }

        public bool MigratorSettingsCanMigrate(int eCustomSettingsTypeEnumType, string ubi)
        {
            // Callback used by InvMigratorBridge: asks the peer whether the settings type for the
            // given ubi can migrate and reads one boolean reply.
            var response = this._SendMessage("MigratorSettingsCanMigrate",
                    new object[]
                    {
                    eCustomSettingsTypeEnumType, ubi,
                    });
            return response.ReadBoolean();
        }

        public bool MigratorSettingsMigrate(int eCustomSettingsTypeEnumType, string ubi)
        {
            // Asks the peer to perform the migration for the settings type and ubi and returns its
            // boolean reply.
            var response = this._SendMessage("MigratorSettingsMigrate",
                    new object[]
                    {
                    eCustomSettingsTypeEnumType, ubi,
                    });
            return response.ReadBoolean();
        }

        public void RegisterHelpContext(string helpFileName, int helpContext, string helpId)
        {
            // showing help is only an optional for MigratorUI, so no error is thrown.
            this._SendMessage("RegisterHelpContext",
                new object[]
                {
                    helpFileName, helpContext, helpId,
                });
        }

        public void DisplayHelpContext(string helpFileName, int helpContext)
        {
            // Asks the peer to display help for the file and context id; no reply is read.
            this._SendMessage("DisplayHelpContext",
                    new object[]
                    {
                        helpFileName, helpContext,
                    });
        }

        public void OnHighlightNewSelectVersion(string strVersion)
        {
            // Notifies the peer that a comparison version was selected; no reply is read.
            this._SendMessage("OnHighlightNewSelectVersion",
                new object[]
                {
                    strVersion
                });
        }

        void OnShowTabsButtonClick(object param)
        {
            // Command target of the ShowTabs button, sending the click to the peer with no
            // arguments.
            this._SendMessage("OnShowTabsButtonClick");
        }

        #endregion

        public void EnableRibbonWindows()
        {
            // Enable and disable share one message name and differ only in the boolean argument.
            this._SendMessage("EnableRibbonWindows", new object[] { true });
        }

        public void DisableRibbonWindows()
        {
            // Disables ribbon windows now and queues re-enabling at Background priority on the
            // current thread's dispatcher. The windows come back once higher-priority work has
            // been processed, so the caller does not re-enable them itself.
            this._SendMessage("EnableRibbonWindows", new object[] { false });
            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                EnableRibbonWindows();
            }, DispatcherPriority.Background);
        }


        public bool ExecuteCommand(string strInteralCmdName)
        {
            // Asks the peer to run a command by its internal name and returns the peer's boolean
            // reply.
            BinaryReader respons = this._SendMessage("ExcuteCommand",
                new object[]
                {
                    strInteralCmdName
                });
            return respons.ReadBoolean();
        }

        public bool ExecuteIntCommand(int nId)
        {
            // Same as ExecuteCommand but identifies the command by numeric id.
            BinaryReader response = this._SendMessage("ExecuteIntCommand", new object[] { nId });
            return response.ReadBoolean();
        }

        public void CommandContext(string strInternalCmdName, RibbonCommandContext ctx)
        {
            // The context enum is sent as its int value.
            this._SendMessage("CommandContext", new object[] { strInternalCmdName, (int)ctx });
        }

        public void OnRibbonUpdated()
        {
            // Tells the peer the ribbon changed; no reply is read.
            this._SendMessage("OnRibbonUpdated");
        }

        public void GetFileNewSubTypes(in string templateType,
            out List<string> menuItemNames, out List<string> menuItemSubIds, out List<string> iconIds)
        {
            // Reply layout is three uint-counted string lists in order: menu item names, sub ids,
            // icon ids. Each list is read fully before the next count, so the three counts may
            // differ.
            menuItemNames = new List<string>();
            menuItemSubIds = new List<string>();

            var responses = this._SendMessage("GetFileNewSubTypes", new object[] { templateType });
            var count = responses.ReadUInt32();
            for (int i = 0; i < count; ++i)
            {
                menuItemNames.Add(responses._ReadString());
            }

            var count1 = responses.ReadUInt32();
            for (int i = 0; i < count1; ++i)
            {
                menuItemSubIds.Add(responses._ReadString());
            }

            // The third count is cast to int first so it can size the list up front.
            var count2 = (int)responses.ReadUInt32();
            iconIds = new List<string>(count2);
            for (int i = 0; i < count2; ++i)
            {
                iconIds.Add(responses._ReadString());
            }
        }

        public void GetFileNewDrawingFormats(out List<string> menuItems, out List<ulong> thumbnailItems)
        {
            // Reply layout is a uint count of menu item strings, then a uint count of ulong
            // thumbnail values.
            menuItems = new List<string>();
            thumbnailItems = new List<ulong>();

            var responses = this._SendMessage("GetFileNewDrawingFormats", new object[] { });
            var count = responses.ReadUInt32();
            for (int i = 0; i < count; ++i)
            {
                menuItems.Add(responses._ReadString());
            }

            var count1 = responses.ReadUInt32();
            for (int i = 0; i < count1; ++i)
            {
                thumbnailItems.Add(responses.ReadUInt64());
            }
        }

        public void GetAvailableMacros(out string[] visibleNames, out string[] ids, out InvIntPtr[] itemImages, out InvIntPtr[] itemLargeImages)
        {
            var responses = this._SendMessage("GetAvailableMacros", new object[] { });

            // All four arrays share one uint count. The reply holds every name, then every id,
            // then every small image handle, then every large image handle. With count 2 the order
            // is name0, name1, id0, id1, image0, image1, large0, large1.
            var count = (int)responses.ReadUInt32();
            visibleNames = new string[count];
            ids = new string[count];
            itemImages = new InvIntPtr[count];
            itemLargeImages = new InvIntPtr[count];

            for (int i = 0; i < count; ++i)
            {
                visibleNames[i] = responses._ReadString();
            }
            for (int i = 0; i < count; ++i)
            {
                ids[i] = responses._ReadString();
            }
            for (int i = 0; i < count; ++i)
            {
                // Handles arrive as 64-bit values and are wrapped as icon-type InvIntPtr.
                itemImages[i] = new InvIntPtr((IntPtr)responses.ReadUInt64(), InvIntPtr.IntPtrType.eIcon);
            }
            for (int i = 0; i < count; ++i)
            {
                itemLargeImages[i] = new InvIntPtr((IntPtr)responses.ReadUInt64(), InvIntPtr.IntPtrType.eIcon);
            }
        }

        public void GetAvailableiLogicItems(out List<string> visibleNames, out List<string> ids, out List<InvIntPtr> itemImages, out List<InvIntPtr> itemLargeImages)
        {
            // Same reply layout as GetAvailableMacros, but the results go into lists sized to the
            // shared count instead of arrays.
            var responses = this._SendMessage("GetAvailableiLogicItems", new object[] { });

            var count = (int)responses.ReadUInt32();
            visibleNames = new List<string>(count);
            ids = new List<string>(count);
            itemImages = new List<InvIntPtr>(count);
            itemLargeImages = new List<InvIntPtr>(count);
            for (int i = 0; i < count; ++i)
            {
                visibleNames.Add(responses._ReadString());
            }
            for (int i = 0; i < count; ++i)
            {
                ids.Add(responses._ReadString());
            }
            for (int i = 0; i < count; ++i)
            {
                itemImages.Add(new InvIntPtr((IntPtr)responses.ReadUInt64(), InvIntPtr.IntPtrType.eIcon));
            }
            for (int i = 0; i < count; ++i)
            {
                itemLargeImages.Add(new InvIntPtr((IntPtr)responses.ReadUInt64(), InvIntPtr.IntPtrType.eIcon));
            }
        }

        public void TerminateActiveCommand()
        {
            // Asks the peer to end the command currently running; no reply is read.
            this._SendMessage("TerminateActiveCommand", new object[] { });
        }

        public void InfoCenterQuery(string query)
        {
            // Forwards a search string typed into the info center to the peer.
            this._SendMessage("InfoCenterQuery", new object[] { query });
        }

        public void BalloonTipClicked(int nIndex)
        {
            // Tells the peer which balloon tip was clicked, by index.
            this._SendMessage("BalloonTipClicked", new object[] { nIndex });
        }

        public void PrompterShowHelpTopic(string helpTopic)
        {
            // Forwards the prompter's help topic so the peer can display it.
            this._SendMessage("PrompterShowHelpTopic", new object[] { helpTopic });
        }

        public void PrompterOpenURL(string url)
        {
            this._SendMessage("PrompterOpenURL", new object[] { url });
        }

        public string GetPrompterDefaultTitle()
        {
            // Reads a single string reply, the title the peer uses for prompters by default.
            return this._SendMessage("GetPrompterDefaultTitle")._ReadString();
        }

        public void PrompterCustomizationUIDirty()
        {
            // Notifies the peer that prompter customization settings have changed.
            this._SendMessage("PrompterCustomizationUIDirty");
        }

        [MessageHandlerEx]
        void LoadPrompters(string fileName)
        {
            // Loads prompter definitions from the named file into the shared prompter module.
            Prompter.ModuleInterface.LoadPrompters(fileName);
        }

        void ShowPrompter(string messageName, System.IO.BinaryReader input, System.IO.BinaryWriter output)
        {
            // Raw layout: parent window as ulong, prompt id, response id as uint, three argument
            // strings, then restriction flags and prompter type as uints.
            ulong parentWindow = input.ReadUInt64();
            string promptId = input._ReadString();
            uint responseId = input.ReadUInt32();
            string arg1 = input._ReadString();
            string arg2 = input._ReadString();
            string arg3 = input._ReadString();
            uint promptRestrictions = input.ReadUInt32(); // PrompterRestrictions flags
            uint prompterType = input.ReadUInt32(); // Autodesk.Inventor.Prompter.PrompterType

            // The radio index starts at 0 and ShowPrompt updates it. The reply is the uint result
            // code followed by the final radio index as an int.
            int radioIndex = 0;
            uint rcValue = Prompter.ModuleInterface.ShowPrompt(parentWindow, promptId, responseId, ref radioIndex, arg1, arg2, arg3);
            output.Write(rcValue);
            output.Write(radioIndex);
        }

        [MessageHandlerEx]
        void ShowPrompterEx(ulong parentWindow, string promptId, uint responseId, uint radioIndex, string arg1, string arg2, string arg3,
            System.IO.BinaryWriter output)
        {
            // Typed variant that lets the caller pass the starting radio index; the reply layout
            // matches ShowPrompter.
            int newRadioIndex = (int)radioIndex;
            var rcValue = Prompter.ModuleInterface.ShowPrompt(parentWindow, promptId, responseId, ref newRadioIndex, arg1, arg2, arg3);
            output.Write(rcValue);
            output.Write(newRadioIndex);
        }

        [MessageHandlerEx]
        void GetPrompterString(string promptId, string arg1, string arg2, string arg3, BinaryWriter output)
        {
            string promptMessage;
            // Replies with the prompter's message text built from the three arguments.
            Prompter.ModuleInterface.GetPrompterString(promptId, arg1, arg2, arg3, out promptMessage);
            output._Write(promptMessage);
        }

        [MessageHandlerEx]
        void PrompterExists(string prompterId, BinaryWriter output)
        {
            // Replies with one boolean, whether a prompter with that id exists.
            var exists = Prompter.ModuleInterface.PrompterExists(prompterId);
            output.Write(exists);
        }

        [MessageHandlerEx]
        void GetPrompterID(uint pos, BinaryWriter output)
        {
            bool bIsOK;
            string promptId;
            // Reply is a success flag followed by the id string at that position.
            bIsOK = Prompter.ModuleInterface.GetPrompterID(pos, out promptId);
            output.Write(bIsOK);
            output._WriteString(promptId);
        }

        [MessageHandlerEx]
        void GetAllPrompterIDs(BinaryWriter output)
        {
            List<string> allPrompterIds;
            Prompter.ModuleInterface.GetAllPrompterIDs(out allPrompterIds);
            // _Write serializes the whole id list in one call.
            output._Write(allPrompterIds);
        }

        [MessageHandlerEx]
        void GetPrompterTitle(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            string title;
            // Like the other prompter queries here, the reply is a success flag followed by the
            // out value; the value is written even when the flag is false.
            bIsOK = Prompter.ModuleInterface.GetPrompterTitle(promptId, out title);
            output.Write(bIsOK);
            output._WriteString(title);
        }


        [MessageHandlerEx]
        void GetPrompterDisplayedPromptText(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            string displayed;
            // Reply is the success flag then the displayed prompt text.
            bIsOK = Prompter.ModuleInterface.GetPrompterDisplayedPromptText(promptId, out displayed);
            output.Write(bIsOK);
            output._WriteString(displayed);
        }


        [MessageHandlerEx]
        void GetPrompterPromptText(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            string promptText;
            // Reply is the success flag then the prompt text.
            bIsOK = Prompter.ModuleInterface.GetPrompterPromptText(promptId, out promptText);
            output.Write(bIsOK);
            output._WriteString(promptText);
        }


        [MessageHandlerEx]
        void GetPrompterButtons(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            PrompterType type = new PrompterType();
            // The initial value is overwritten by the out argument. The reply is the success flag
            // then the prompter type as uint.
            bIsOK = Prompter.ModuleInterface.GetPrompterButtons(promptId, out type);
            output.Write(bIsOK);
            output.Write((uint)type);
        }


        [MessageHandlerEx]
        void GetPrompterIcon(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            MessageBoxImage messageBoxImage = new MessageBoxImage();
            // Reply is the success flag then the icon as a uint MessageBoxImage value.
            bIsOK = Prompter.ModuleInterface.GetPrompterIcon(promptId, out messageBoxImage);
            output.Write(bIsOK);
            output.Write((uint)messageBoxImage);
        }


        [MessageHandlerEx]
        void GetPrompterDefaultResponse(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            PrompterResponseValue responseValue = new PrompterResponseValue();
            // Reply is the success flag then the default response as uint.
            bIsOK = Prompter.ModuleInterface.GetPrompterDefaultResponse(promptId, out responseValue);
            output.Write(bIsOK);
            output.Write((uint)responseValue);
        }


        [MessageHandlerEx]
        void GetPrompterDefaultButton(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            PrompterDefaultButton prompterDefaultButton = new PrompterDefaultButton();
            // Reply is the success flag then the default button as uint.
            bIsOK = Prompter.ModuleInterface.GetPrompterDefaultButton(promptId, out prompterDefaultButton);
            output.Write(bIsOK);
            output.Write((uint)prompterDefaultButton);
        }


        [MessageHandlerEx]
        void PutPrompterDefaultButton(string promptId, uint uType, BinaryWriter output)
        {
            bool bIsOK;
            // The incoming uint is cast to PrompterDefaultButton; the reply is one success flag.
            bIsOK = Prompter.ModuleInterface.PutPrompterDefaultButton(promptId, (PrompterDefaultButton)uType);
            output.Write(bIsOK);
        }


        [MessageHandlerEx]
        void GetPrompterIsBuiltIn(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            bool isBuiltIn;
            // Reply is two booleans: success, then whether the prompter is built in.
            bIsOK = Prompter.ModuleInterface.GetPrompterIsBuiltIn(promptId, out isBuiltIn);
            output.Write(bIsOK);
            output.Write(isBuiltIn);
        }


        [MessageHandlerEx]
        void DeleteCustomPrompter(string promptId, BinaryWriter output)
        {
            // Replies with one boolean from the module's delete call.
            bool bIsOK = Prompter.ModuleInterface.DeleteCustomPrompter(promptId);
            output.Write(bIsOK);
        }

        [MessageHandlerEx]
        void GetPrompterResponseText(uint nResponseId, BinaryWriter output)
        {
            // Maps a response id to its text and replies with that string.
            var promptId = Prompter.ModuleInterface.GetResponseText(nResponseId);
            output._WriteString(promptId);
        }

        [MessageHandlerEx]
        void GetPrompterCount(BinaryWriter output)
        {
            uint count;
            // Replies with the number of prompters as a uint.
            Prompter.ModuleInterface.GetPrompterCount(out count);
            output.Write(count);
        }

        [MessageHandlerEx]
        void GetPrompterRestrictions(string promptId, BinaryWriter output)
        {
            bool bIsOK;
            uint promptRestrictions;
            // Reply is the success flag then the restriction flags as a raw uint.
            bIsOK = Prompter.ModuleInterface.GetPrompterRestrictions(promptId, out promptRestrictions);
            output.Write(bIsOK);
            output.Write(promptRestrictions);
        }

        //API
        [MessageHandlerEx]
        void SetPrompterRestrictions(string promptId, uint promptRestrictions, BinaryWriter output)
        {
            // Restriction flags are passed through as a raw uint; the reply is one success flag.
            bool bIsOK = Prompter.ModuleInterface.SetPrompterRestrictions(promptId, promptRestrictions);
            output.Write(bIsOK);
        }

        [MessageHandlerEx]
        void CreatePrompter(string prompterId, string title, uint iconId, string prompterText, string displayedPromptText, string helpTopic,
            uint buttonsMessageBoxType, uint defaultAnswer, uint prompterRestrictions, BinaryWriter output)
        {
            // Each uint argument is cast to its enum: icon to MessageBoxImage, buttons to
            // PrompterType, default answer to PrompterDefaultButton. Restrictions stay as raw
            // flags.
            bool bIsOK = Prompter.ModuleInterface.CreatePrompter(prompterId, title, (MessageBoxImage)iconId, prompterText, displayedPromptText, helpTopic,
                (PrompterType)buttonsMessageBoxType, (PrompterDefaultButton)defaultAnswer, prompterRestrictions);
            output.Write(bIsOK);
        }

        [MessageHandlerEx]
        void CreatePrompterCustomizationUI(ulong hWndParent, BinaryWriter output)
        {
            // Creates a native host window under the given parent and lets the prompter module
            // build its customization UI in it. Replies with the window handle as a 64-bit value;
            // DestroyPrompterCustomizationUI tears it down.
            var parenthWnd = new IntPtr((long)hWndParent);
            var hostWindow = InterOper.CreateHostWindow("Prompters", 0, parenthWnd);
            Prompter.ModuleInterface.CreateCustomizeUI(hostWindow);
            output.Write(hostWindow.Handle.ToInt64());
        }

        [MessageHandlerEx]
        void MigrateLegacyPrompterSettingId(string legacyId, BinaryWriter output)
        {
            // Replies with the id that the legacy setting id maps to.
            string migratedId = Prompter.ModuleInterface.MigrateLegacySettingId(legacyId);
            output._WriteString(migratedId);
        }
        // ------ end of PrompterCustomizationUI ------

        #region Prompter -> Inventor

        void PrompterCustomizationUISet(string messageName, System.IO.BinaryReader input, System.IO.BinaryWriter output)
        {
            // Raw layout: tab-mode flag, int count, then per setting an id string, a default
            // response int and an option index int, and finally the design doctor tips flag. The
            // module receives the whole batch in one call.
            bool isTabMode = input.ReadBoolean();
            int count = input.ReadInt32();
            List<IntopPrompterSetting> list = new List<Prompter.IntopPrompterSetting>();
            for (int i = 0; i < count; ++i)
            {
                string id = input._ReadString();
                int defaultResponse = input.ReadInt32();
                int optionIndex = input.ReadInt32();
                // The response int is cast to PrompterResponseValue without other conversion.
                list.Add(new IntopPrompterSetting(id, (PrompterResponseValue)defaultResponse, optionIndex));
            }
            bool enableDesignDoctorTips = input.ReadBoolean();
            Prompter.ModuleInterface.CustomizeUISet(isTabMode, list, enableDesignDoctorTips);
        }

        [MessageHandlerEx]
        void GetPrompterCustomizationDirtySettings(BinaryWriter output)
        {
            // Reply layout is an int count, then per setting the id, the default response as int
            // and the option index. These are the same per-setting fields
            // PrompterCustomizationUISet reads, without its leading and trailing flags.
            var settings = Prompter.ModuleInterface.GetDirtyPrompterSettings();
            int count = settings.Count;
            output.Write(count);
            foreach (var setting in settings)
            {
                output._WriteString(setting.Id);
                output.Write((int)setting.DefaultResponse);
                output.Write(setting.OptionIndex);
            }
        }

        [MessageHandlerEx]
        void GetPrompterCustomizationUISettings(BinaryWriter output)
        {
            // Same layout as the dirty-settings reply, but covering every setting shown in the
            // customization UI.
            var settings = Prompter.ModuleInterface.GetPrompterCustomizationUISettings();
            int count = settings.Count;
            output.Write(count);
            foreach (var setting in settings)
            {
                output._WriteString(setting.Id);
                output.Write((int)setting.DefaultResponse);
                output.Write(setting.OptionIndex);
            }
        }

        [MessageHandlerEx]
        void PrompterCustomizeUI_DoApply(BinaryWriter output)
        {
            // Applies the pending customization changes; nothing is written to the reply.
            Prompter.ModuleInterface.CustomizeUIApply();
        }

        [MessageHandlerEx]
        void PrompterCustomizeUI_OnESC(BinaryWriter output)
        {
            // Replies with the module's result for an Escape key press in the customization UI.
            var result = Prompter.ModuleInterface.CustomizeUIOnESC();
            output.Write(result);
        }

        [MessageHandlerEx]
        void PrompterCustomizationUIResize(uint nWidth, uint nHeight)
        {
            // GDI pixel sizes are converted to WPF units before the customization UI is resized.
            var size = InterOper.GDISizeToWPFSize(nWidth, nHeight);
            Prompter.ModuleInterface.CustomizeUIResize(size.Width, size.Height);
        }

        [MessageHandlerEx]
        void DestroyPrompterCustomizationUI()
        {
            // The module hands back its host window, which is destroyed here only if one exists.
            // Calling this with no open UI does nothing further.
            var hwndSource = Prompter.ModuleInterface.DestroyCustomizeUI();
            if (hwndSource != null)
            {
                InterOper.DestroyHostWindow(hwndSource);
            }
        }

        [MessageHandlerEx]
        void GetPrompterCustomizationUIDesignDoctorSetting(BinaryWriter output)
        {
            // Replies with the design doctor tips setting currently held by the customization UI.
            output.Write(Prompter.ModuleInterface.GetCustomizeUIDesignDoctorSetting());
        }

        // ------ TaskDialog ------

        static void _SerializeButtons(System.IO.BinaryWriter output, EButtonID defaultId, ButtonDefinitions buttons)
        {
            // Writes the default id as int and the button count, then each button's id as int and
            // its text and note strings. FindTaskDialog uses it for both push buttons and radio
            // buttons.
            output.Write((int)defaultId);
            output.Write(buttons.Count);

            foreach (var button in buttons)
            {
                output.Write((int)button.Id);
                output._WriteString(button.Text);
                output._WriteString(button.Note);
            }
        }

        [MessageHandlerEx]
        void FindTaskDialog(string strName, System.IO.BinaryWriter output)
        {
            // The reply begins with a found flag; when it is false nothing else follows. Otherwise
            // the fields go in a fixed order that the reader must match exactly.
            var taskDialog = Prompter.ModuleInterface.FindTaskDialog(strName);
            output.Write(taskDialog != null);
            if (taskDialog == null)
                return;

            output.Write((uint)taskDialog.CommonButtons);
            output._WriteString(taskDialog.Title);
            output.Write(taskDialog.EnableCancel);

            output.Write(taskDialog.CanMinimize);
            output.Write(taskDialog.ShowProgressBar);
            output.Write(taskDialog.ShowMarqueeProgressBar);
            output.Write(taskDialog.EnableCallbackTimer);
            // Icons are narrowed to ushort on the wire, while the common buttons value above is
            // written as uint.
            output.Write((ushort)taskDialog.MainIcon_Common);

            output._WriteString(taskDialog.MainInstruction);
            output._WriteString(taskDialog.Content);
            output.Write(taskDialog.ShowButtonsAsLinks);

            // Push buttons come first and radio buttons second, each block with its own default id
            // and count.
            _SerializeButtons(output, taskDialog.DefaultButtonId, taskDialog.Buttons);
            _SerializeButtons(output, taskDialog.DefaultRadioButtonId, taskDialog.RadioButtons);

            output._WriteString(taskDialog.VerificationText);
            output.Write(taskDialog.IsVerificationChecked);

            output._WriteString(taskDialog.ExpandedInformation);
            output._WriteString(taskDialog.ExpandedControlText);
            output._WriteString(taskDialog.CollapsedControlText);
            output.Write(taskDialog.IsExpandedInFootArea);
            output.Write(taskDialog.IsExpandedByDefault);

            output._WriteString(taskDialog.FooterText);
            output.Write((ushort)taskDialog.FooterIcon_Common);
        }

        #endregion

        /// <summary>
        /// Adapter that implements the migrator's IInvInterface by turning each callback into a
        /// message sent through the owning terminal. This lets the migrator dialog query and
        /// migrate settings on the peer side while it is open.
        /// </summary>
        private class InvMigratorBridge : IInvInterface
        {
            /// <summary>
            /// Owning terminal, set once in the constructor and used for every callback.
            /// </summary>
            private RibbonCommTerm _RibbonCommTerm;

            public InvMigratorBridge(RibbonCommTerm ribbonCommTerm)
            {
                _RibbonCommTerm = ribbonCommTerm;
            }

            public bool CanMigrate(ECustomSettingsTypeEnum eType, string ubi)
            {
                // The settings enum is sent as its int value, and the peer's boolean reply is
                // returned unchanged.
                return _RibbonCommTerm.MigratorSettingsCanMigrate((int)eType, ubi);
            }

            public bool Migrate(ECustomSettingsTypeEnum eType, string ubi)
            {
                return _RibbonCommTerm.MigratorSettingsMigrate((int)eType, ubi);
            }

            public void RegisterHelpContext(string CustomSettingsHelpFileName, int CustomSettingsHelpContext, string CustomSettingsHelpId)
            {
                // Passes the help registration on to the owning terminal's RegisterHelpContext.
                _RibbonCommTerm.RegisterHelpContext(CustomSettingsHelpFileName, CustomSettingsHelpContext, CustomSettingsHelpId);
            }

            public void DisplayHelpContext(string CustomSettingsHelpFileName, int CustomSettingsHelpContext)
            {
                _RibbonCommTerm.DisplayHelpContext(CustomSettingsHelpFileName, CustomSettingsHelpContext);
            }
        }

        #region HighlightNew

        /// <summary>
        /// Values start at 1, so PPanel is 1, Ribbon 2 and AutoHide 3, matching the integers
        /// SetHighlight casts.
        /// </summary>
        enum HighlightNew
        {
            PPanel = 1,
            Ribbon,
            AutoHide,
        };

        #endregion
    }
}
