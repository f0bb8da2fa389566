/*
 * Entry point the host calls to load and unload the add-in. Activate publishes the instance
 * through the static Instance and checks a registry flag. In offline mode it stops there;
 * otherwise it builds the UI helper, the verifier, the panel command, the file-menu command and
 * the event handler, then binds the panel button onto two ribbon tabs. The button is bound again
 * on each ribbon reset. Deactivate undoes this only when the panel command exists, meaning
 * Activate got past the offline check. Open share windows are tracked so that unloading can cancel
 * their uploads and close them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;

using Inventor;
using Autodesk.InventorAddins.Common;
using Microsoft.Win32;
using System.Linq;

namespace SharedViews
{
    /// <summary>
    /// This is the primary AddIn Server class that implements the ApplicationAddInServer interface
    /// that all Inventor AddIns are required to implement. The communication between Inventor and
    /// the AddIn is via the methods on this interface.
    /// </summary>
    [Guid("71C28F1E-B01A-430A-96DD-2C36EA4C29BE")]
    public class SharedViewsAddInServer : ApplicationAddInServer
    {
        /// <summary>
        /// Created in Activate and detached in Deactivate.
        /// </summary>
        private InventorEventHandler _inventorEventHandler;
        private ShowSharedViewsPanelCmd ShowSharedViewsPanelCmdObject;

        /// <summary>
        /// Set at the start of Activate, before the offline check, and cleared in Deactivate. Other
        /// classes reach the verifier, the application and the error display through it.
        /// </summary>
        public static SharedViewsAddInServer Instance { get; private set; }
        public Inventor.Application InventorApplication { get; private set; }
        public SharedViewsUi SharedViewsUi { get; private set; }
        public CollaborationVerifier ShareVerifier { get; private set; }
        public HelpManager InventorHelpManager { get; private set; }
        /// <summary>
        /// The class GUID in braces, passed as the client id when button definitions are created.
        /// </summary>
        internal string AddInClsidString { get; }

        /// <summary>
        /// The tab and panel ids below name the two places the panel button is added and removed.
        /// </summary>
        private const string AutodeskA360RibbonTabId = "id_OnlineTab";
        private const string AutodeskA360PanelId = "id_Panel_OnlineDocument";
        private const string ModelBasedAnnotationsRibbonTabId = "id_TabAdskMBD";
        private const string ModelBasedAnnotationsPanelId = "id_PanelAdskMBDExport";
        private const string SharedViewsRibbonButtonKeyTip = "VI";

        public SharedViewsAddInServer()
        {
            // The Guid attribute sits on this class, so atts[0] exists; the result is
            // "{71C28F1E-B01A-430A-96DD-2C36EA4C29BE}".
            var atts = (GuidAttribute[])typeof(SharedViewsAddInServer).GetCustomAttributes(typeof(GuidAttribute), false);
            AddInClsidString = "{" + atts[0].Value + "}";
            ShareVerifier = null;
        }

        private Inventor.ApplicationFrameColorTypeEnum _ActiveTheme;
        /// <summary>
        /// Setting a different value refreshes the web view. Activate writes the field directly, so
        /// startup causes no refresh.
        /// </summary>
        public Inventor.ApplicationFrameColorTypeEnum ActiveTheme
        {
            get
            {
                return _ActiveTheme;
            }
            set
            {
                if (value != _ActiveTheme)
                {
                    _ActiveTheme = value;
                    SharedViewsWebView.Instance.Refresh();
                }
            }
        }

        public PublishViewShareCommand AppMenuItem { get; private set; }

        /// <summary>
        /// Called by the host when it loads the add-in: creates the panel command and its ribbon buttons, the publish
        /// command on the file menu, the verifier and the event handler. In offline mode (collaboration turned off
        /// for this version) the add-in creates nothing.
        /// </summary>
        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            // Assigned before the offline check, so Instance and InventorApplication exist even
            // when nothing else is created.
            Instance = this;
            InventorApplication = addInSiteObject.Application;
            // Returning here leaves ShowSharedViewsPanelCmdObject null, which Deactivate reads as
            // nothing to undo.
            if (OnOfflineMode())
            {
                return;
            }
            InventorHelpManager = InventorApplication.HelpManager;
            // Written to the field, not the property, to avoid a web view refresh.
            _ActiveTheme = InventorApplication.ColorSchemes.ApplicationFrameColor;
            SharedViewsUi = new SharedViewsUi(this);
            ShareVerifier = new CollaborationVerifier(InventorApplication);
            ShowSharedViewsPanelCmdObject = new ShowSharedViewsPanelCmd(this);
            AppMenuItem = new PublishViewShareCommand(InventorApplication);
            // Must run after the verifier is created, because AddButton calls Enable, which reads
            // Instance.ShareVerifier.
            AppMenuItem.AddButton();
            _inventorEventHandler = new InventorEventHandler(InventorApplication);
            InventorApplication.UserInterfaceManager.UserInterfaceEvents.OnResetRibbonInterface += UserInterfaceEvents_OnResetRibbonInterface;
            // Needs the panel command created above, since the ribbon buttons use its
            // ButtonDefinition.
            BindRibbonButton();
        }

        /// <summary>
        /// Called by the host when it unloads the add-in: closes the share windows, removes the buttons and the
        /// panel, and stops listening to the host.
        /// </summary>
        public void Deactivate()
        {
            // Null when Activate returned in offline mode; then only the references are cleared.
            if (ShowSharedViewsPanelCmdObject != null)
            {
                // Share windows close first, before the web view is disposed at the end of this
                // block.
                terminateShareViewWindows();
                InventorApplication.UserInterfaceManager.UserInterfaceEvents.OnResetRibbonInterface -= UserInterfaceEvents_OnResetRibbonInterface;
                _inventorEventHandler.Detach();
                DeleteRibbonButton();
                ShowSharedViewsPanelCmdObject.Remove();
                AppMenuItem.RemoveButton();
                SharedViewsWebView.Instance.Dispose();
            }
            ShowSharedViewsPanelCmdObject = null;
            AppMenuItem = null;
            InventorApplication = null;
            Instance = null;
        }

        /// <summary>
        /// Reads the current version name from the user hive, then EnableCollaboration under that
        /// version in the machine hive. Offline means the value is 0; a missing key or value counts
        /// as online. The (int) cast expects a DWORD value.
        /// </summary>
        private bool OnOfflineMode()
        {
            var invVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Autodesk\Inventor\Current Version");
            var strInventorVersion = (string)invVersionKey.GetValue("RegistryVersion");
            var baseRegistryPath = @"SOFTWARE\Autodesk\Inventor\" + strInventorVersion;

            invVersionKey = Registry.LocalMachine.OpenSubKey(baseRegistryPath);
            if (invVersionKey != null)
            {
                object strSyncMetaData;
                strSyncMetaData = invVersionKey.GetValue("EnableCollaboration");

                if (strSyncMetaData != null)
                {
                    return ((int)strSyncMetaData == 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Share windows currently open, which are closed on unload by terminateShareViewWindows.
        /// </summary>
        private List<Window_Create_a_Shared_View> create_a_shared_view_windows = new List<Window_Create_a_Shared_View>();
        /// <summary>
        /// Returns whether the window is in the list after adding it, or false if anything throws.
        /// Adding the same window twice stores it twice.
        /// </summary>
        public bool RegisterShareViewWindow(Window_Create_a_Shared_View window) => TryCatchHelper.TryCatch(() =>
            {
                create_a_shared_view_windows.Add(window);
                return create_a_shared_view_windows.Contains(window);
            }, false);

        /// <summary>
        /// List.Remove drops one occurrence, and the result is true only if none remain. So a
        /// window registered twice returns false on its first unregister.
        /// </summary>
        public bool UnregisterShareViewWindow(Window_Create_a_Shared_View window) => TryCatchHelper.TryCatch(() =>
            {
                create_a_shared_view_windows.Remove(window);
                return !create_a_shared_view_windows.Contains(window);
            }, false);

        /// <summary>
        /// Closes every tracked share window. Each upload is cancelled before its window closes.
        /// Each pass takes the first entry and unregisters it, even when cancelling or closing
        /// threw, and the loop ends once UnregisterShareViewWindow has emptied the list.
        /// </summary>
        private void terminateShareViewWindows()
        {
            while (create_a_shared_view_windows.Count > 0)
            {
                var window = create_a_shared_view_windows[0];
                TryCatchHelper.TryCatch(() =>
                {
                    window.CancelUploading();
                    window.CloseWindow();
                    return true;
                }, false);
                UnregisterShareViewWindow(window);
            }
        }

        /// <summary>
        /// Adds the panel button to the named panel on every ribbon that has that tab and panel. A
        /// ribbon is skipped when the tab lookup throws ArgumentException or the panel lookup
        /// throws anything. A panel that already holds a control with the button's internal name is
        /// left alone, so rebinding after a ribbon reset does not duplicate it.
        /// </summary>
        private void BindRibbonButton()
        {
            void AddRibbonTabButton(string TabId, string PanelId)
            {
                foreach (Ribbon ribbon in InventorApplication.UserInterfaceManager.Ribbons)
                {
                    if (ribbon != null && ribbon.RibbonTabs.Count > 0)
                    {
                        RibbonTab ribbonTab;
                        try
                        {
                            ribbonTab = ribbon.RibbonTabs[TabId];
                        }
                        catch(ArgumentException)
                        {
                            continue;
                        }
                        if (ribbonTab != null)
                        {
                            RibbonPanel targetRibbonPanel;
                            try
                            {
                                targetRibbonPanel = ribbonTab.RibbonPanels[PanelId];
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (targetRibbonPanel != null && !targetRibbonPanel.CommandControls.Cast<CommandControl>().Any(commandControl => commandControl.InternalName == ShowSharedViewsPanelCmdObject.ButtonDefinition.InternalName))
                            {
                                var control = targetRibbonPanel.CommandControls.AddButton(ShowSharedViewsPanelCmdObject.ButtonDefinition, true, true, "", false);
                                if (control != null)
                                {
                                    control.KeyTip = SharedViewsRibbonButtonKeyTip;
                                    HighlightNew.SetupControl(control);
                                }
                            }
                        }
                    }
                }
            }
            try
            {
                AddRibbonTabButton(AutodeskA360RibbonTabId, AutodeskA360PanelId);
                AddRibbonTabButton(ModelBasedAnnotationsRibbonTabId, ModelBasedAnnotationsPanelId);

                HighlightNew.Refresh(InventorApplication);
            }
            catch (Exception e)
            {
                // Any other failure, including from HighlightNew, is shown as a message box.
                ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Mirrors BindRibbonButton. Each ribbon is wrapped in its own try, so an error on one
        /// ribbon is shown and the loop moves on to the next.
        /// </summary>
        private void DeleteRibbonButton()
        {
            void RemoveRibbonTabButton(string TabId, string PanelId)
            {
                foreach (Ribbon ribbon in InventorApplication.UserInterfaceManager.Ribbons)
                {
                    try
                    {
                        if (ribbon == null || ribbon.RibbonTabs.Count <= 0)
                        {
                            continue;
                        }
                        RibbonTab ribbonTab;
                        try
                        {
                            ribbonTab = ribbon.RibbonTabs[TabId];
                        }
                        catch (ArgumentException)
                        {
                            continue;
                        }
                        if (ribbonTab == null)
                        {
                            continue;
                        }
                        RibbonPanel targetRibbonPanel;
                        try
                        {
                            targetRibbonPanel = ribbonTab.RibbonPanels[PanelId];
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (targetRibbonPanel == null)
                        {
                            continue;
                        }
                        if (targetRibbonPanel.CommandControls.Cast<CommandControl>().Any(commandControl => commandControl.InternalName == ShowSharedViewsPanelCmdObject.ButtonDefinition.InternalName))
                        {
                            // Looked up by internal name only after Any confirmed that such a
                            // control exists.
                            targetRibbonPanel.CommandControls[ShowSharedViewsPanelCmdObject.ButtonDefinition.InternalName].Delete();
                        }
                    }
                    catch (Exception e)
                    {
                        ShowErrorMessage(e);
                    }
                }
            }
            RemoveRibbonTabButton(AutodeskA360RibbonTabId, AutodeskA360PanelId);
            RemoveRibbonTabButton(ModelBasedAnnotationsRibbonTabId, ModelBasedAnnotationsPanelId);
        }

        /// <summary>
        /// Rebinds after a ribbon reset; BindRibbonButton's duplicate check skips panels that still
        /// hold the button.
        /// </summary>
        private void UserInterfaceEvents_OnResetRibbonInterface(NameValueMap Context)
        {
            BindRibbonButton();
        }

        public void ShowErrorMessage(Exception e)
        {
            MessageBox.Show(e.Message);
        }

        /// <summary>
        /// Keeps the text before the first dot, so "12.3" gives "12"; a version with no dot is
        /// returned unchanged.
        /// </summary>
        public string GetInventorVersion()
        {
            string Version = InventorApplication.SoftwareVersion.DisplayVersion;
            var index = Version.IndexOf(".");
            if (index >= 0)
            {
                Version = Version.Remove(index, Version.Length - index);
            }

            return Version;
        }

        /// <summary>
        /// Does nothing when Activate returned in offline mode, because InventorHelpManager is then
        /// never set.
        /// </summary>
        public void LaunchHelp(int context = 1)
        {
            if (InventorHelpManager != null)
                InventorHelpManager.DisplayHelpContext(SharedViewsHelpNamespace, context);
        }

        /// <summary>
        /// This method is no longer used. We implement commands by using the ControlDefinition objects.
        /// </summary>
        /// <param name="commandId"></param>
        [Obsolete("This method is now obsolete, you should use the ControlDefinition functionality for implementing commands.", true)]
        public void ExecuteCommand(int commandId)
        {
            // no longer used
        }
        /// <summary>
        /// This property is provided to allow the AddIn to expose an API of its own to other
        /// programs. Typically, this  would be done by implementing the AddIn's API
        /// interface in a class and returning that class object through this property.
        /// </summary>
        public object Automation
        {
            get
            {
                // This property is no longer used
                return null;
            }
        }

        /// <summary>
        /// Help namespace passed with the context number to DisplayHelpContext.
        /// </summary>
        private readonly string SharedViewsHelpNamespace = "SharedViewsHelp";
    }
}
