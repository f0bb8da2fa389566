/*
 * Bridges a native host process and WPF command panels over a message channel. Incoming messages
 * create, drive and destroy panels, and outgoing calls report UI events back to the host or ask it
 * for data. DialogManager keys each panel by the host's 64-bit dialog handle, and most incoming
 * handlers reach their panel through it. Preset sets live in AdPresetsManager, keyed by the
 * panel's preset file name, and the heads-up display is shared through HUDController. A dialog's
 * life runs CreateDialog, DialogCreated, item messages, then DestroyDialog, which caches UI state
 * that ForwardPreviousSessionState can restore for the next dialog. Replies are written to the
 * BinaryWriter and read from the returned BinaryReader in the exact field order the other side
 * uses.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Autodesk.Inventor.IPC;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Autodesk.UIModel;
using System.Reflection;
using System.Collections;
using Autodesk.UIModel.Util;
using System.Windows.Interop;
using Autodesk.Inventor.IPC.ADP;
using static Autodesk.Inventor.IPC.Utility;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.HUD;
using System.Windows.Threading;
using System.Linq;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.UIModel.UIMBinding;
using Autodesk.UIModel.FloatingRvec;
using System.Threading.Tasks;
using Autodesk.Inventor.InvAIRLookResources.Util;
using BufferService = Autodesk.Inventor.IPC.BufferService_Extension;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
   internal class InvDialogCommTerm : CommTermEx
   {
      /// <summary>
      /// Shared instance that CreateDialog calls through for CreateDynamicItems. CreateDialog uses
      /// Current rather than this, so Current must be set before the first CreateDialog message
      /// arrives, or that call dereferences null.
      /// </summary>
      public static InvDialogCommTerm Current { get; set; }

      /// <summary>
      /// Registers all message handlers before any message can be dispatched to this terminal.
      /// Register() is the base-class step. The _Register* calls that follow add handlers by
      /// message name for messages whose handlers take the raw reader and writer.
      /// </summary>
      public InvDialogCommTerm(IMessageChannel outputMessageChannel) : base(outputMessageChannel)
      {
         Register();

         // Each handler registered this way receives the BinaryReader and BinaryWriter directly
         // and decodes its own fields in wire order. Every one of them reads at least one
         // count-prefixed or nested list out of the stream.
         _RegisterDlgItemSetContextMenu();
         _RegisterCreateDialog();
         _RegisterContextMenu();

         // List Control
         _RegisterDlgListCtrlInsertRow();
         _RegisterDlgListCtrlSetGroupValues();
         _RegisterDlgListCtrlEnableSorting();
      }

      /// <summary>
      /// Subscribes both notification handlers to one panel. _InitializeCmdPanelUIAndEvents calls
      /// this only while the panel has no Host, and _InitializeCmdPanel assigns Host right after,
      /// so repeated CreateDialog calls on the same shared panel do not stack duplicate
      /// subscriptions.
      /// </summary>
      private void _HookEvents(CmdPanel eventSource)
      {
         eventSource.NotifyEvent += new EventHandler<UIMNotifyEventArgs>(Control_NotifyEvent);
         eventSource.NotifyEvent += new EventHandler<UIMNotifyEventArgs>(Control_ADPNotifyEvent);
      }

      /// <summary>
      /// Removes the subscriptions added by _HookEvents. Delegates built from the same instance
      /// method on the same target compare equal, so these new delegate objects match and remove
      /// the earlier ones.
      /// </summary>
      private void _UnhookEvents(CmdPanel eventSource)
      {
         eventSource.NotifyEvent -= new EventHandler<UIMNotifyEventArgs>(Control_NotifyEvent);
         eventSource.NotifyEvent -= new EventHandler<UIMNotifyEventArgs>(Control_ADPNotifyEvent);
      }

      /// <summary>
      /// Turns three kinds of panel notification into host messages, locating the dialog handle
      /// through DialogManager from the sender's CmdPanelData. Notifications whose sender is not a
      /// CmdPanel with panel data are ignored. Any exception raised while talking to the host is
      /// caught and dropped here, so it never leaves the WPF event.
      /// </summary>
      private void Control_NotifyEvent(object sender, UIMNotifyEventArgs e)
      {
         try
         {
            switch (e.Code)
            {
               // When an item sizes itself, PanelAutoResize sends a SizeChanged message carrying
               // the dialog handle so the host can resize its native window. Nothing is sent when
               // the panel has no registered dialog.
               case EUIMNotifyCode.ItemAutoSize:
                  {
                     CmdPanel panel = sender as CmdPanel;
                     if (panel != null &&
                         panel.CmdPanelData != null)
                     {
                        var dialog = DialogManager.Instance.Find(panel.CmdPanelData);
                        if (dialog != null)
                           PanelAutoResize(dialog.Handle);
                     }
                     break;
                  }
               // Asks the host synchronously whether the context behind the newly active crumb can
               // be activated. The boolean reply is stored in CanSwitchActiveItem; activationRet
               // starts false and only the host's answer changes it.
               case EUIMNotifyCode.BreadCrumbItemSwitch:
                  {
                     UIMBreadCrumb breadCrumb = e.TargetItem as UIMBreadCrumb;
                     if (breadCrumb != null && breadCrumb.ActiveItem != null)
                     {
                        bool activationRet = false;
                        CmdPanel panel = sender as CmdPanel;
                        if (panel != null
                        && panel.CmdPanelData != null)
                        {
                           DialogMapItem dlg = DialogManager.Instance.Find(panel.CmdPanelData);
                           ActivateContext(dlg.Handle, breadCrumb.ActiveItem.Id, out activationRet);
                           breadCrumb.CanSwitchActiveItem = activationRet;
                        }
                     }
                     break;
                  }
               // Lets the host rewrite a crumb label before it is shown. The proposed text travels
               // in the output object's Value, and PreviewContextNameChange overwrites that Value
               // with the string the host replies with.
               case EUIMNotifyCode.PreviewBreadCrumbItemLabelText:
                  {
                     UIMBreadCrumbItem itemBreadCrumb = e.TargetItem as UIMBreadCrumbItem;
                     if (itemBreadCrumb != null)
                     {
                        CmdPanel panel = sender as CmdPanel;
                        if (panel != null
                        && panel.CmdPanelData != null)
                        {
                           DialogMapItem dlg = DialogManager.Instance.Find(panel.CmdPanelData);
                           PreviewContextNameChange(dlg.Handle, itemBreadCrumb.Id, e.Output as UIMNotifyEventOutput<string>);
                        }
                     }
                     break;
                  }
            }
         }
         catch (System.Exception)
         {
         }
      }

      /// <summary>
      /// Runs alongside Control_NotifyEvent for every panel notification. It does work only when
      /// the ADP enable state is Inventor and the event carries facet data, in which case the facet
      /// name and attributes are forwarded unchanged. Every other notification and state is
      /// ignored.
      /// </summary>
      private void Control_ADPNotifyEvent(object sender, UIMNotifyEventArgs e)
      {
         if (ADPUtility.EnableState != ADPEnableState.Inventor)
            return;

         var adpEvent = e as UIMADPNotifyEventArgs;
         if (adpEvent != null)
         {
            Inventor.IPC.ADP.ADPUtility.SendADPComponentFacet(adpEvent.FacetName, adpEvent.Attributes);
         }
      }

      #region Dialog Management

      /// <summary>
      /// CreateDialog takes the raw streams because its payload contains a count-prefixed list of
      /// built-in preset entries.
      /// </summary>
      private void _RegisterCreateDialog()
      {
         RegisterHandler("CreateDialog", CreateDialog);
      }

      private void _RegisterContextMenu()
      {
         // ShowContextMenuEx takes the raw streams because its payload contains a nested menu tree
         // of variable depth.
         RegisterHandler("ShowContextMenuEx", ShowContextMenuEx);
      }

      #region Global message handler
      [MessageHandlerEx]
      private void InitializeUIFW(UInt64 hMainFrame)
      {
         // Hands the host's main frame window handle, sent as 64 bits, to the UI model module's
         // initialisation.
         Autodesk.UIModel.ModuleInterface.Initialize(hMainFrame);
      }

      [MessageHandlerEx]
      private void SetAppMainWindow(UInt64 hMainFrame)
      {
         // Passes the host's main window handle to the UI model module so it can be used as the
         // application main window.
         Autodesk.UIModel.ModuleInterface.SetAppMainWindow(hMainFrame);
      }

      [MessageHandlerEx]
      private void ShowHUDDialog(bool bShow, BinaryWriter replies)
      {
         // The reply is always exactly one 64-bit value: the HUD window handle after showing or
         // hiding it, or 0 when no HUD has been created. The host can therefore tell a missing HUD
         // apart from one that exists.
         UInt64 hudHwnd = 0;
         if (HUDController.Instance.IsCreated())
         {
            HUDController.Instance.ShowHUDWindow(bShow);
            hudHwnd = HUDController.Instance.WindowHandle;
         }

         replies.Write(hudHwnd);
      }

      [MessageHandlerEx]
      private void DisablePopUpWindows(bool bDisable)
      {
         // The HUD is touched only if it has been created, while the command panel toolbars are
         // disabled or re-enabled in every case.
         if (HUDController.Instance.IsCreated())
            HUDController.Instance.DisableHUDWindow(bDisable);

         CmdPanel.DisableToolBars(bDisable);
      }

      [MessageHandlerEx]
      private void UpdateHUDDialogPosition()
      {
         if (HUDController.Instance.IsCreated())
            HUDController.Instance.UpdateHUDWindowPosition();
      }

      [MessageHandlerEx]
      private void SetFocusToHUD(bool bSelectAll)
      {
         if (HUDController.Instance.IsCreated())
            HUDController.Instance.SetFocusToHUD(bSelectAll);
      }

      [MessageHandlerEx]
      private void HUDItemSetFontSizeScale(String fontFamily, double fontSize, double fontSizeScale)
      {
         // Does nothing until the HUD has been created, so font settings sent earlier are not kept
         // for later.
         if (HUDController.Instance.IsCreated())
         {
            FontSizeConverter fontSizeConverter = new FontSizeConverter();

            //convert fontsize from pt to double
            string fontSizeInPoint = string.Format("{0}pt", fontSize);
            // FontSizeConverter reads the "pt" suffix and converts points to device-independent
            // pixels at 96 per inch. For example, a host value of 12 becomes "12pt" and then 12 ×
            // 96 / 72 = 16 before it reaches the HUD editor.
            double fontSizeInDouble = (double)fontSizeConverter.ConvertFrom(fontSizeInPoint);

            HUDController.Instance.EditorSetFontSizeScale(fontFamily, fontSizeInDouble, fontSizeScale);
         }
      }

      [MessageHandlerEx]
      private void HUDItemSetTextColor(UInt32 rgbaText, UInt32 rgbaSelectionBackground)
      {
         // Both colours are forwarded as packed 32-bit values without conversion. The call is
         // skipped when no HUD exists.
         if (HUDController.Instance.IsCreated())
            HUDController.Instance.EditorSetTextColor(rgbaText, rgbaSelectionBackground);
      }

      /// <summary>
      /// Builds the WPF side of a native dialog. It replies with the window handle to embed, the
      /// title, the header text and whether presets were initialised. Input fields must be read in
      /// the order the host writes them: handle, name, category, resource path, title, two flags,
      /// command id, preset count and entries, document id, fallback units. Preset loading runs on
      /// a worker task while the panel is hosted and its UI set up on this thread. The task is
      /// waited on before the preset set is initialised.
      /// </summary>
      private void CreateDialog(String messageName, BinaryReader inputs, BinaryWriter replies)
      {
         UInt64 hDialog = inputs.ReadUInt64();
         string dialogName = BufferService._ReadString(inputs);
         string panelCategory = BufferService._ReadString(inputs);
         string panelResPath = BufferService._ReadString(inputs);
         string title = BufferService._ReadString(inputs);

         // An empty or null title falls back to the resource path string.
         if (String.IsNullOrEmpty(title))
         {
            title = panelResPath;
         }

         bool isControl = inputs.ReadBoolean();
         bool autoSizeEnabled = inputs.ReadBoolean();
         string commandId = BufferService._ReadString(inputs);
         // An empty command id falls back to the dialog name, and the preset file name is derived
         // from it. For example, command id "Hole" yields "Hole.preset", and that name keys the
         // preset set in AdPresetsManager for the rest of the dialog's life.
         if (string.IsNullOrEmpty(commandId))
         {
            commandId = dialogName;
         }
         string presetFileName = commandId + ".preset";
         // Each built-in preset entry is an item id string followed by two booleans. A count of 0
         // leaves the list empty, and the next field read is the document id.
         UInt32 builtInPresetsCount = inputs.ReadUInt32();

         List<PresetItemInfo> presetItems = new List<PresetItemInfo>();
         for (int i = 0; i < builtInPresetsCount; i++)
         {
            var item = new PresetItemInfo();
            item.ItemId = BufferService._ReadString(inputs);
            item.AffectSequence = inputs.ReadBoolean();
            item.ApplyEvenDisabled = inputs.ReadBoolean();
            presetItems.Add(item);
         }

         // The document id is used later only when a preset set exists, to set up the per-document
         // session presets.
         UInt64 docId = inputs.ReadUInt64();

         // The fallback unit system arrives as a uint and is cast through int to the enum before
         // being passed to the preset loader.
         AdCmdPresetSet.EBuiltInPresetUnits fallbackUnits = (AdCmdPresetSet.EBuiltInPresetUnits)(int)inputs.ReadUInt32();

         //read cmd settings customizations
         CmdPanel panel = CmdPanel.Get(panelCategory);
         // The shared category panel is marked not fully initialised until DialogCreated sets the
         // flag back. Command settings, item ids and the presets manager are prepared before the
         // panel is looked up, so they are ready when the panel is found.
         panel.IsDialogFullyInitialized = false;
         CmdSettingsCoordinator.Instance.LoadCmdSettings();
         UIMItemIDProvider.Reset();
         Utility.InitPresetsManager();

         var uiPanel = Utility.FindPanel(dialogName, panelResPath);
         // An unknown panel still gets a reply in the normal shape: a 0L handle, two empty strings
         // and false. The host can read the same four fields whether or not creation succeeded.
         if (null == uiPanel)
         {
            replies.Write(0L);

            //replies title name and  dialog header
            BufferService._Write(replies, String.Empty);
            BufferService._Write(replies, String.Empty);

            {
               BufferService._Write(replies, false);
               return;
            }
         }

         // These must be set before the dynamic items and preset loading below. CreateDynamicItems
         // finds the preset set by PresetFileName, and the loader task reads CommandId from the
         // panel.
         uiPanel.DialogName = dialogName;
         uiPanel.CommandId = commandId;
         uiPanel.PresetFileName = presetFileName;

         // From this point on, DialogManager lookups by hDialog find this panel. The returned
         // entry's CmdRes supplies resources for UI setup and for translating built-in presets.
         DialogMapItem dialog = DialogManager.Instance.Add(hDialog, uiPanel, dialogName, title);
         
         uiPanel.SetupContextMenu();

         // Asks the host synchronously for extra built-in presets. The result is null when the
         // host reports none or no preset set exists for the file, and it is passed on to the
         // loader as is.
         List<IPersistDepot> dynamicBuiltInPresetDepots = Current.CreateDynamicItems(hDialog, uiPanel);

         // Starts preset loading on a thread-pool thread so it overlaps with hosting the panel and
         // setting up its UI below.
         var loadResultAsync = _LoadCmdPresetAsync(uiPanel, presetFileName, title, presetItems, fallbackUnits, dynamicBuiltInPresetDepots);

         // Hosts the shared category panel in a native window, applying font bindings and event
         // hooks first if the panel has no host yet.
         var source = _InitializeCmdPanel(presetFileName, panel);

         Utility.SetupUI(uiPanel, dialog.CmdRes);

         // Blocks this thread until preset loading finishes. An exception thrown inside the task
         // surfaces here wrapped in an AggregateException.
         loadResultAsync.Wait();

         bool presetsInitialized = false;
         // Presets are initialised only when a preset set exists for the file. Otherwise
         // presetsInitialized stays false and the last reply field reports that.
         var panelPresets = AdPresetsManager.Instance.Presets.Find(presetFileName);
         if (panelPresets != null)
         {
            // Preset initialize
            if (loadResultAsync.Result != null)
            {
               // Built-in presets loaded from file are translated with the dialog's own resources
               // before the set is initialised with them.
               if (loadResultAsync.Result.AllBuiltInPresets != null)
               {
                  foreach (var presetDefs in loadResultAsync.Result.AllBuiltInPresets.Values)
                  {
                     // Translate the name and description of the built-in preset based on the resource file of the dialog
                     AdCmdPresetSetLoader.TranslateBuiltInPresets(dialog.CmdRes, presetDefs);
                  }
               }

               loadResultAsync.Result.CorrectLastUsedPreset();
            }

            // Initialize aspects of panelPresets that were deferred from CmdPanel construction
            panelPresets.Initialize(uiPanel.PresetVersion,
                                    loadResultAsync.Result,
                                    Autodesk.UIModel.Preset.UIMPreset.GetPresetNamingList(uiPanel),
                                    Autodesk.UIModel.Preset.UIMPreset.GetPresetNamingMaxSize(uiPanel),
                                    uiPanel.PresetValidationMode,
                                    uiPanel.DefaultSystemPresetId,
                                    uiPanel.InitialSystemPresetId,
                                    uiPanel.ForceStartWithDefaultPreset);
            // From here the reply tells the host that the preset set is ready, even if the load
            // result was null.
            presetsInitialized = true;

            // Initialize the doc session preset 
            uiPanel.InitDocSessionPresets(docId);
         }

         // Runs each item's PostCreated hook for the items ForEach visits, after presets are in
         // place and before the panel is shown.
         uiPanel.ForEach(x => x.PostCreated());

         // Control-type dialogs are not placed into the shared category panel. Only full dialogs
         // become its content.
         if (!isControl)
            panel.SetPanel(uiPanel);

         // Force update to ensure the uiPanel group is highlighted.
         PanelHighlightManager.Instance.ForceUpdatePanelsHighlight(false);

         var result = 0L;
         // With auto-sizing enabled, a separate standalone preset control window is created and
         // its handle is returned. That call also replaces the panel's UI with that control.
         // Otherwise the host gets the handle of the window hosting the category panel.
         if (autoSizeEnabled)
         {
            result = (long)CreateStandAlonePresetControlForLegacyDialog(uiPanel).Handle;
         }
         else
         {
            result = (long)source.Handle;
         }

         replies.Write(result);

         // The HUD window is created after the handle reply is written, on every successful
         // CreateDialog.
         HUDController.Instance.CreateHUDWindow();

         // Need to supply the panel's window title.  Use the dialog's header as a fallback.
         BufferService._Write(replies, string.IsNullOrEmpty(uiPanel.Title) ? Utility.GetGenericStringRes()["Properties"] : uiPanel.Title);
         // The header text falls back to the preset file name when the panel has no text.
         BufferService._Write(replies, uiPanel.Text != null ? uiPanel.Text : presetFileName);

         // Last reply field. It is true only when a preset set for the file was found and
         // initialised above.
         BufferService._Write(replies, presetsInitialized);
      }
      
      [MessageHandlerEx]
      private void AddBreadCrumb(String panelCategory, String itemId, String itemName)
      {
         // Breadcrumb messages address the shared panel by category string rather than by dialog
         // handle. Adding a crumb also refreshes panel highlighting; the other breadcrumb
         // operations do not.
         CmdPanel.Get(panelCategory).AddBreadCrumb(itemId, itemName);
         PanelHighlightManager.Instance.UpdatePanelsHighlight(true);
      }

      [MessageHandlerEx]
      private void RemoveBreadCrumb(String panelCategory, String itemId)
      {
         CmdPanel.Get(panelCategory).RemoveBreadCrumb(itemId);
      }

      [MessageHandlerEx]
      private void SwitchBreadCrumb(String panelCategory, String itemId)
      {
         CmdPanel.Get(panelCategory).SwitchBreadCrumb(itemId);
      }

      [MessageHandlerEx]
      private void EnableBreadCrumb(String panelCategory, String itemId, bool enableBc)
      {
         CmdPanel.Get(panelCategory).EnableBreadCrumb(itemId, enableBc);
      }

      [MessageHandlerEx]
      private void SetBreadCrumbName(String panelCategory, String itemId, String itemName)
      {
         CmdPanel.Get(panelCategory).SetBreadCrumbName(itemId, itemName);
      }

      [MessageHandlerEx]
      private void SetBreadCrumbEditable(String panelCategory, String itemId, bool bEditable)
      {
         CmdPanel.Get(panelCategory).SetBreadCrumbEditable(itemId, bEditable);
      }
      #endregion

      /// <summary>
      /// Skips null panels and panels that already have a Host. The font bindings and event hooks
      /// are therefore applied once per panel, not once per dialog.
      /// </summary>
      internal void _InitializeCmdPanelUIAndEvents(CmdPanel cmdPanel)
      {
         if (cmdPanel == null ||
             cmdPanel.Host != null)
            return;

         _SetupCmdPanelFont(cmdPanel);

         _HookEvents(cmdPanel);
      }

      /// <summary>
      /// Prepares the panel, then hosts it and records the hosting window in Host. Once Host is
      /// set, later calls to _InitializeCmdPanelUIAndEvents skip the panel.
      /// </summary>
      private HwndSource _InitializeCmdPanel(string dialogName, CmdPanel cmdPanel)
      {
         _InitializeCmdPanelUIAndEvents(cmdPanel);

         var source = InvCmdPanelHost.HostIt(cmdPanel, dialogName).WndSource;
         cmdPanel.Host = source;

         return source;
      }

      /// <summary>
      /// Binds FontFamily and FontSize to the static AppFontFamily and AppFontSize properties of
      /// UIGlobal. A Binding with no Source and a "(0)" path built from a static PropertyInfo
      /// targets that static property, so the control follows the application font rather than
      /// holding a copied value.
      /// </summary>
      private void _SetupCmdPanelFont(Control p)
      {
         Binding fontBinding = new Binding();
         System.Reflection.PropertyInfo fontFamilyProperty = typeof(Autodesk.Inventor.InvAIRLookContent.UIGlobal).GetProperty("AppFontFamily");
         fontBinding.Path = new PropertyPath("(0)", fontFamilyProperty);
         p.SetBinding(Control.FontFamilyProperty, fontBinding);
         Binding fontSizeBinding = new Binding();
         System.Reflection.PropertyInfo fontSizeProperty = typeof(Autodesk.Inventor.InvAIRLookContent.UIGlobal).GetProperty("AppFontSize");
         fontSizeBinding.Path = new PropertyPath("(0)", fontSizeProperty);
         p.SetBinding(Control.FontSizeProperty, fontSizeBinding);
      }

      /// <summary>
      /// Runs on a thread-pool thread and returns null when no preset set exists for the file.
      /// Otherwise it replaces the set's Definitions with the panel's sorted definitions and loads
      /// the persisted preset file against them. CreateDialog passes its title as panelResPath.
      /// </summary>
      private Task<AdCmdPresetSetLoadResult> _LoadCmdPresetAsync(UIMCmdPanel panel,
                                                                 string presetFileName,
                                                                 string panelResPath,
                                                                 List<PresetItemInfo> presetItems, 
                                                                 AdCmdPresetSet.EBuiltInPresetUnits units,
                                                                 List<IPersistDepot> dynamicBuiltInPresetDepots)
      {
         var ps = panel;
         var panelRes = panelResPath;
         return Task.Run((Func<AdCmdPresetSetLoadResult>)(() =>
         {
            var panelPresets = AdPresetsManager.Instance.Presets.Find(presetFileName);
            if(panelPresets != null)
            {
               var defs = ps.FindSortedPresetDefinitions(presetItems);

               // Keeps only the definition values, in the order FindSortedPresetDefinitions
               // returned them, as the set's definition list.
               panelPresets.Definitions = defs.Select(x => x.Value).ToList();

               return AdCmdPresetSetLoader.Load(panelPresets.FileName,
                                                ps.CommandId,
                                                panelRes,
                                                ps.PresetVersion,
                                                panelPresets.Definitions,
                                                units,
                                                dynamicBuiltInPresetDepots);
            }
            return null;
         }));
      }

      [MessageHandlerEx]
      private void DialogCreated(UInt64 hDialog, String presetId, String presetName)
      {
         // Second stage after CreateDialog, sent once the host's dialog exists. An unknown handle
         // is ignored.
         var panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            return;
         }

         // Restores the session preset (if any), updates the previous session state, 
         // and syncs the preset control
         panel.RefreshPresetsUIState();

         // Initialize the transient preset set (e.g. applies preset presetId, if any)
         panel.InitPresetSet(presetId);

         // UIMX: Expand the panel's error expander if necessary (e.g., loaded with invalid parameters, etc.)
         panel.ExpandErrorExpander();

         // Auto-sized legacy dialogs have a standalone preset control as their UI, not a CmdPanel.
         // They skip focus, the fully-initialised flag and the panel stack.
         var cmdPanel = panel.UI as CmdPanel;
         if (cmdPanel != null)
         {
            cmdPanel.ReadyToDisplay();
            Keyboard.Focus(cmdPanel);

            // mark panel as dialog fully initialized, then panel dock icon can display 
            cmdPanel.IsDialogFullyInitialized = true;

            // put panel into stack when panel is fully initialized
            CmdPanel.PushCmdPanel(cmdPanel);
         }
      }

      [MessageHandlerEx]
      private void DlgGetCommandSettings(UInt64 hDialog, BinaryWriter replies)
      {
         // The reply is always a string. It is empty when the dialog is unknown or when no
         // customisations are stored for its command id, so null is never written.
         string commandCustomizations = "";
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null != uiPanel)
         {
            string content = CmdSettingsCoordinator.Instance.RetrieveCommandCustomizations(uiPanel.CommandId);
            if (false == String.IsNullOrEmpty(content))
            {
               commandCustomizations = content;
            }
         }
         BufferService._WriteString(replies, commandCustomizations);
      }

      [MessageHandlerEx]
      private void DestroyDialog(UInt64 hDialog, string customizations, BinaryWriter replies)
      {
         // The boolean reply is the CmdPanel's auto-resize setting at destruction. It is false for
         // unknown dialogs and for standalone preset controls.
         bool retValue = _DestroyDialog(hDialog, customizations);
         replies.Write(retValue);
      }

      [MessageHandlerEx]
      private void ShowToolPallet(UInt64 hDialog, bool bVisible)
      {
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         // Collapsed rather than Hidden, so a hidden toolbar takes no layout space. Unknown
         // dialogs or panels without a toolbar are ignored.
         if (uiPanel?.ToolBar != null)
            uiPanel.ToolBar.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
      }

      /// <summary>
      /// Tears a dialog down in a fixed order. The search is cleared, settings are saved and UI
      /// states are cached while the UI still exists. Then the UI is detached and the preset set
      /// destroyed, and only then is the handle removed from DialogManager. The HUD and floating
      /// value controller are cleared on every successful destroy.
      /// </summary>
      private bool _DestroyDialog(UInt64 hDialog, string customizations)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            return false;
         }

         // Search results are cleared before settings and UI states are captured, so neither is
         // taken from a filtered search view.
         panel.ClearPanelSearchResult();

         //save off the cmd customizations
         CmdSettingsCoordinator.Instance.SaveAllCommandSettings(panel, customizations);

         //cache all the UI states of UIMX now, will be consumed by command immediately after dialog is destroied
         AdUIStates.CacheUIStates(panel);

         CmdPanel cmdPanel = null;
         //destroy the plug-in dialogs
         if (panel.UI is CmdPanel)
         {
            // The shared CmdPanel is not disposed: only this dialog's content is removed from it,
            // so the panel can host the next dialog.
            cmdPanel = (CmdPanel)panel.UI;
            cmdPanel.RemovePanel(panel);
         }
         else if (panel.UI is UIMPresetUserControl)
         {
            ((UIMPresetUserControl)(panel.UI)).GotKeyboardFocus -= PresetControl_GotKeyboardFocus;
            ((UIMPresetUserControl)(panel.UI)).DataContext = null;
            // For the standalone preset control made by
            // CreateStandAlonePresetControlForLegacyDialog, the focus handler added there is
            // detached and the data context dropped before the UI is disposed and unlinked from
            // the panel.
            panel.DisposeUI();
            panel.UI = null;
         }

         panel.DestroyPresetSet();

         // Removed only after the preset set is destroyed, so lookups by hDialog still work during
         // the teardown steps above.
         DialogManager.Instance.Remove(hDialog);
         HUDController.Instance.Clear();
         FloatingRvecControler.Instance.Clear();

         if (cmdPanel != null)
         {
            // Undoes what DialogCreated set up, resetting the flag and popping the same panel it
            // pushed.
            cmdPanel.IsDialogFullyInitialized = false;

            // remove from stack in dialog destroy, so panel dock icon is invisible if it is hidden
            CmdPanel.PopCmdPanel(cmdPanel);

            // Only the CmdPanel path can report true here. Every other path returns false.
            return cmdPanel.IsAutoResizeEnabled;
         }

         return false;
      }

      [MessageHandlerEx]
      private void ForwardPreviousSessionState(UInt64 hDialog, bool forwardable, bool autoResizeEnabled, bool editing)
      { 
         // Called for a new dialog after a previous one was destroyed. An unknown handle is
         // ignored.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            return;
         }

         CmdPanel cmdPanel = panel.UI as CmdPanel;
         if (cmdPanel != null)
         {
            if (forwardable)
            {
               //fix SWM PRL 140666 issue 6. If panel is in autoresize mode, we need reset its height, otherwise the height will explode. 
               if (autoResizeEnabled)
               {
                  // Double.NaN is WPF's Auto height, so the panel sizes to its content again
                  // instead of keeping an explicit height.
                  cmdPanel.Height = Double.NaN;
               }

               // Restores the UI states that _DestroyDialog cached through
               // AdUIStates.CacheUIStates for the previous dialog into this panel's data.
               AdUIStates.RestoreCachedUIStates(cmdPanel.CmdPanelData);
            }
            else
            {
               // We need force repaint the panel when dialog data not forwardable 
               // (e.g. first invocation, or switching between documents). PRL 148009
               cmdPanel.Height = Double.NaN;
               cmdPanel.RestorePanelStates();
            }
         }

         // Recorded for the presets manager whenever the dialog is known, whether or not its UI is
         // a CmdPanel.
         Utility.SaveForwardSessionToPresetsManager(forwardable, editing);
      }

      [MessageHandlerEx]
      private void RestorePanelStates(UInt64 hDialog)
      {
         // Unknown handles and non-CmdPanel UIs are ignored, so standalone preset controls have no
         // panel states to restore.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            return;
         }

         CmdPanel cmdPanel = panel.UI as CmdPanel;
         if (cmdPanel != null)
         {
            cmdPanel.RestorePanelStates();
         }
      }

      [MessageHandlerEx]
      private void RemoveCachedUIStates(BinaryWriter replies)
      {
         // Drops every cached UI state and writes nothing to the reply.
         AdUIStates.RemoveCachedUIStates();
      }
      
      [MessageHandlerEx]
      private void RemoveCachedUIStatesFlags(UInt64 hDialog)
      {
         // Clears UIStateCacheable on each item the panel's ForEach visits. The null-conditional
         // makes an unknown handle a no-op.
         DialogManager.Instance[hDialog]?.ForEach(x => x.UIStateCacheable = false);
      }
      
      [MessageHandlerEx]
      private void RemoveRememberUIStatesFlags(UInt64 hDialog)
      {
         // Clears RememberStates on each item the panel's ForEach visits. An unknown handle is a
         // no-op.
         DialogManager.Instance[hDialog]?.ForEach(x => x.RememberStates = false);
      }

      [MessageHandlerEx]
      private void DialogOnIdle(UInt64 hDialog)
      {
         // Runs on the host's idle tick. An unknown handle returns before any panel work.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            return;
         }

         // Has customer restored the changed presets since OnExecute?
         // Or is IDE turning off AutoPreset processing?
         panel.PresetsPersistable();

         //update UI in OnIdle time (to avoid tons of messages)
         panel.UpdateUI();

         // IDE Dialog has an idle time searching
         if (panel.IsInSearchState())
         {
            // The restart runs only while the panel is in search state, so each idle tick repeats
            // the current search against the updated items.
            panel.RestartPanelSearch();
         }
      }

      [MessageHandlerEx]
      private void BeginInitializeProperties(UInt64 hDialog)
      {
         // Creates the default bindings for the panel before properties are pushed to it. An
         // unknown handle is ignored.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
            return;

         UIMItemBindingUtil.CreateDefaultBindings(panel);
      }

      /// <summary>
      /// Accepted so the host can send it paired with BeginInitializeProperties; it needs no work
      /// on this side.
      /// </summary>
      [MessageHandlerEx]
      private void EndInitializeProperties(UInt64 hDialog)
      {
      }
      #endregion

      #region Panel Search
      [MessageHandlerEx]
      private void IsPanelSupportSearch(UInt64 hDialog, BinaryWriter replies)
      {
         // Replies false for unknown dialogs; otherwise the panel's IsSearchable value.
         bool isSearchable = false;
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null != uiPanel)
         {
            isSearchable = uiPanel.IsSearchable;
         }
         replies.Write(isSearchable);
      }

      [MessageHandlerEx]
      private void StartPanelSearch(UInt64 hDialog, string searchKey)
      {
         // The search key is handed to the panel unchanged. An unknown handle is ignored.
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null == uiPanel)
         {
            return;
         }
         uiPanel.StartPanelSearch(searchKey);
      }

      [MessageHandlerEx]
      private void RestartPanelSearch(UInt64 hDialog)
      {
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null == uiPanel)
         {
            return;
         }
         uiPanel.RestartPanelSearch();
      }

      /// <summary>
      /// Accepted without action. TerminatePanelSearch is the message that clears search results.
      /// </summary>
      [MessageHandlerEx]
      private void CancelPanelSearch(UInt64 hDialog)
      {
      }

      [MessageHandlerEx]
      private void TerminatePanelSearch(UInt64 hDialog)
      {
         // Ends a search by clearing its results on the panel. An unknown handle is ignored.
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null == uiPanel)
         {
            return;
         }
         uiPanel.ClearPanelSearchResult();
      }

      [MessageHandlerEx]
      private void IsInSearchState(UInt64 hDialog, BinaryWriter replies)
      {
         // Replies false for unknown dialogs, otherwise whether the panel is currently searching.
         bool isSearchState = false;
         UIMCmdPanel uiPanel = DialogManager.Instance[hDialog];
         if (null != uiPanel)
         {
            isSearchState = uiPanel.IsInSearchState();
         }
         replies.Write(isSearchState);
      }

      [MessageHandlerEx]
      private void CanHandleKeyboardMessage(UInt64 hDialog, uint nMsg, uint wParam, uint lParam, BinaryWriter replies)
      {
         // The reply is true unless the panel routes unhandled keyboard messages and FocusManager
         // finds no focused element for its UI. Unknown dialogs also reply true. For example, a
         // known panel with routing enabled and nothing focused replies false.
         var handled = true;

         var uiPanel = DialogManager.Instance[hDialog];
         if (null != uiPanel)
         {
            if (!uiPanel.EnableRoutingUnhandledKeyboardMessages)
               handled = true;
            else
                handled = (FocusManager.GetFocusedElement(uiPanel.UI) != null);
         }

         replies.Write(handled);
      }
      #endregion

      /// <summary>
      /// Creates a Grid sized from native pixels converted to WPF units and makes it the root of a
      /// new host window. That window is made a child of hwndFrom, and the Grid is returned for the
      /// menu to place against. The caller owns the returned window, and both callers destroy it
      /// through the menu's close callback.
      /// </summary>
      private UIElement _PrepareContextMenuHostElement(UInt64 hwndFrom, int cx, int cy, out HwndSource hwndHost)
      {
         Size sz = InterOper.GDISizeToWPFSize((uint)cx, (uint)cy);

         var contextMenuWithShadow = new Grid
         {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            Width = sz.Width,
            Height = sz.Height,
         };

         HwndSource host = InterOper.CreateHostWindow("text", 0);
         host.RootVisual = contextMenuWithShadow;
         // The host window takes the Grid's fixed size rather than a size of its own.
         host.SizeToContent = SizeToContent.WidthAndHeight;

         // Mark hwndContextMenuWithShadow as the child of hwndFrom.
         Autodesk.Inventor.InvAIRLookResources.Util.NativeMethods.SetParent(host.Handle, new IntPtr((Int64)hwndFrom));

         hwndHost = host;

         return contextMenuWithShadow;
      }

      [MessageHandlerEx]
      private void ShowContextMenu(UInt64 hDialog, UInt64 hwndFrom, int x, int y, int cx, int cy)
      {
         // Shows the panel's own context menu. The host window built here is destroyed when the
         // menu calls back on close. An unknown handle is ignored.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (null == panel)
            return;

         HwndSource hwndHost = null;
         var contextMenuWithShadow = _PrepareContextMenuHostElement(hwndFrom, cx, cy, out hwndHost);

         panel.ShowContextMenu(contextMenuWithShadow, () => InterOper.DestroyHostWindow(hwndHost));
      }

      /// <summary>
      /// Decodes a menu tree sent by the host, sets up its icons and command target, then shows it.
      /// The tree is read before the coordinates and anchor handle because that is the wire order.
      /// A nonzero hDialog anchors the menu to a child window of that dialog; 0 shows it at the
      /// given point.
      /// </summary>
      private void ShowContextMenuEx(string messageName, BinaryReader inputs, BinaryWriter replies)
      {
         var hDialog = inputs.ReadUInt64();
         UIMContextMenu contextMenu = _GetContextMenu(inputs);

         int x = inputs.ReadInt32();
         int y = inputs.ReadInt32();
         int commandCursorX = inputs.ReadInt32();
         int commandCursorY = inputs.ReadInt32();
         var hwndAnchor = inputs.ReadUInt64();

         //Load icons for whole context menu hierarchy.
         _SetupItemImagesWithRibbon(contextMenu.Items, true);

         contextMenu.EscapeWin32MenuTexts();

         // Menu commands are routed through the anchor window handle the host supplied.
         contextMenu.CmdTarget = new InvContextMenuCmdTarget(hwndAnchor);

         if (hDialog != 0L)
         {
            HwndSource hwndHost = null;
            // hDialog is used as the parent window, and the command cursor values are passed as
            // the host element's width and height.
            var contextMenuWithShadow = _PrepareContextMenuHostElement(hDialog, commandCursorX, commandCursorY, out hwndHost);
            contextMenu.ShowContextMenu(contextMenuWithShadow, () => InterOper.DestroyHostWindow(hwndHost));
         }
         else
         {
            contextMenu.ShowContextMenu(new Point(x, y));
         }
      }

      [MessageHandlerEx]
      private void IsContextMenuItemChecked(UInt64 hDialog, string menuItemId, BinaryWriter replies)
      {
         // Replies false for unknown dialogs, otherwise the checked state the panel reports for
         // the menu item.
         var panel = DialogManager.Instance[hDialog];
         if (null == panel)
         {
            replies.Write(false);
         }
         else
         {
            replies.Write(panel.IsContextMenuItemChecked(menuItemId));
         }
      }

      [MessageHandlerEx]
      private void SetContextMenuItemChecked(UInt64 hDialog, string menuItemId, bool bChecked)
      {
         // Sets the checked state of a panel menu item. An unknown handle is ignored.
         var panel = DialogManager.Instance[hDialog];
         if (null != panel)
         {
            panel.SetContextMenuItemChecked(menuItemId, bChecked);
         }
      }

      [MessageHandlerEx]
      private void IsCommandContextMenuItemChecked(string cmdName, string menuItemId, BinaryWriter replies)
      {
         // Looked up by command name, so no dialog handle is needed.
         var bChecked = UIModel_Extensions.IsCommandContextMenuItemChecked(cmdName, menuItemId);
         replies.Write(bChecked);
      }
      
      #region DlgItem

      [MessageHandlerEx]
      private void DlgItemSetProperties(UInt64 hDialog, string sourceId, string properties)
      {
         // Binds the panel to a property object described by the properties string, resolving
         // resources through the dialog's CmdRes. An unknown handle is ignored.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
            return;
         using (new ControlNotificationBlocker(panel)) // This prevents IDW being deleted before binding is complete.
         {
            // NGP-Workaround: Suppress redundant change notification causing IDW fileset to change type.

            DialogMapItem dialog = DialogManager.Instance.Find(panel);
            panel.BindToPropertyObject(sourceId, properties, dialog.CmdRes);
         }
      }

      /// <summary>
      /// Find the binding control which is binding to the given source.
      /// </summary>
      [MessageHandlerEx]
      private void DlgItemFindBindingControl(UInt64 hDialog, string sourceId, int nDimension, BinaryWriter replies)
      {
         // Replies with the id of the bound item, or an empty string when the dialog or a matching
         // item is missing. A string is always written.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            BufferService._WriteString(replies, "");
            return;
         }

         DialogMapItem dialog = DialogManager.Instance.Find(panel);
         UIMItem control = panel.FindBindingObject(sourceId, nDimension);
         if (null != control)
         {
            BufferService._WriteString(replies, control.Id);
         }
         else
         {
            BufferService._WriteString(replies, "");
         }
      }
      
      /// <summary>
      /// Get the binding sorce which is bound to the given control.  This method is the inverse lookup of
      /// DlgItemFindBindingControl.
      /// </summary>
      [MessageHandlerEx]
      private void DlgItemFindBindingSource(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         // The reply is always a string followed by an int. A plain item gives its id and -1. A
         // range vector item gives its triad id and dimension instead. A missing dialog or item
         // gives "" and -1.
         string theBindable = "";
         int nDimension = -1;
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            BufferService._Write(replies, theBindable);
            BufferService._Write(replies, nDimension);
            return;
         }

         DialogMapItem dialog = DialogManager.Instance.Find(panel);
         UIMItem bindable = panel.Find(itemName, true); 
         if (null != bindable)
         {
            theBindable = bindable.Id;
            UIMRvec aRvec = bindable as UIMRvec;
            if (null != aRvec)
            {
               theBindable = UIMRvecUtil.TriadId(aRvec);
               nDimension = UIMRvecUtil.TriadDimension(aRvec);
            }
         }

         BufferService._Write(replies, theBindable);
         BufferService._Write(replies, nDimension);
      }

      [MessageHandlerEx]
      private void SetDlgItemText(UInt64 hDialog, string itemName, string text, bool blockEnchangeMessage)
      {
         // With blockEnchangeMessage set, the update runs inside a UIMRecursiveMessageBlocker for
         // this item's TextRendered notification. Without it, the text is set with notifications
         // left on.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (blockEnchangeMessage)
         {
            using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.TextRendered))
            {
               panel.SetItemText(itemName, text);
            }
         }
         else
         {
            panel.SetItemText(itemName, text);
         }
      }

      [MessageHandlerEx]
      private void GetDlgItemClass(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         // Item handlers from here on index DialogManager by handle and call straight into the
         // panel, so they expect hDialog to have been registered by CreateDialog.
         BufferService._WriteString(replies, DialogManager.Instance[hDialog].GetItemClass(itemName));
      }

      [MessageHandlerEx]
      private void GetDlgItemText(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         BufferService._WriteString(replies, DialogManager.Instance[hDialog].GetItemText(itemName));
      }

      [MessageHandlerEx]
      private void SetDlgItemTextId(UInt64 hDialog, string itemName, string textId)
      {
         // Sets the item's label, not its text, from the dialog's string resources. A missing
         // dialog or string table does nothing, and a missing key sets an empty label.
         var dialog = DialogManager.Instance.Find(hDialog);
         if (dialog == null) return;

         var stringRes = dialog.StringRes;
         if (stringRes == null) return;

         var panel = DialogManager.Instance[hDialog];
         panel.SetItemLabel(itemName, stringRes[textId] != null ? stringRes[textId].ToString() : string.Empty); 
      }

      [MessageHandlerEx]
      private void EnableDlgItem(UInt64 hDialog, string itemName, bool bEnable)
      {
         DialogManager.Instance[hDialog].EnableItem(itemName, bEnable);
      }

      [MessageHandlerEx]
      private void IsDlgItemEnabled(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         replies.Write(DialogManager.Instance[hDialog].IsItemEnabled(itemName));
      }

      [MessageHandlerEx]
      private void CheckDlgButton(UInt64 hDialog, string itemName, UInt32 check)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         // The button check runs with this item's ImageChanged notification blocked for its
         // duration.
         using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.ImageChanged))
         {
            panel.CheckButton(itemName, check);
         }
      }

      [MessageHandlerEx]
      private void DlgClickButton(UInt64 hDialog, string itemName)
      {
         DialogManager.Instance[hDialog].ClickButton(itemName);
      }

      [MessageHandlerEx]
      private void IsDlgButtonChecked(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         replies.Write(DialogManager.Instance[hDialog].IsButtonChecked(itemName));
      }

      [MessageHandlerEx]
      private void ShowDlgItem(UInt64 hDialog, string itemName, bool bShow, bool bCollapseIfNotShow)
      {
          // Both visibility flags are passed to the panel as received.
          DialogManager.Instance[hDialog].ShowItem(itemName, bShow, bCollapseIfNotShow);
      }

      [MessageHandlerEx]
      private void IsDlgItemVisible(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         replies.Write(DialogManager.Instance[hDialog].IsItemVisibile(itemName));
      }

      [MessageHandlerEx]
      private void DlgItemSetFocus(UInt64 hDialog, string itemName, string uiCtx)
      {
         DialogManager.Instance[hDialog].SetFocus(itemName, uiCtx);
      }

      [MessageHandlerEx]
      private void DlgItemSetIsActive(UInt64 hDialog, string itemName, bool bIsActive)
      {
         DialogManager.Instance[hDialog].SetIsActive(itemName, bIsActive);
      }

      [MessageHandlerEx]
      private void DlgItemSetSel(UInt64 hDialog, string itemName, int nStartChar, int nEndChar)
      {
         // Start and end character positions are packed into one selection object for the editor.
         UIMEditorSelection selection = new UIMEditorSelection(nStartChar, nEndChar);
         DialogManager.Instance[hDialog].EditorSetSel(itemName, selection);
      }

      [MessageHandlerEx]
      private void DlgItemGetSel(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         // The reply is two ints, start then end, taken from the panel's current selection.
         UIMEditorSelection selection = DialogManager.Instance[hDialog].EditorGetSel(itemName);

         replies.Write(selection.Start);
         replies.Write(selection.End);
      }

      [MessageHandlerEx]
      private void DlgItemGetEditorSize(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         // The editor's WPF size is converted to device pixels. The reply is width then height as
         // UInt32.
         Size editorSize = DialogManager.Instance[hDialog].EditorGetEditorSize(itemName);

         UInt32 width = 0;
         UInt32 height = 0;
         InterOper.WPFSizeToGDISize(editorSize, out width, out height);

         replies.Write(width);
         replies.Write(height);
      }

      [MessageHandlerEx]
      private void DlgItemSetFontSizeScale(UInt64 hDialog, string itemName, string fontFamily, double fontSize, double fontSizeScale)
      {
         FontSizeConverter fontSizeConverter = new FontSizeConverter();

         //convert fontsize from pt to double
         string fontSizeInPoint = string.Format("{0}pt", fontSize);
         // Same point-to-pixel conversion as for the HUD. For example, 10.5 becomes "10.5pt" and
         // then 10.5 × 96 / 72 = 14.
         double fontSizeInDouble = (double)fontSizeConverter.ConvertFrom(fontSizeInPoint);

         DialogManager.Instance[hDialog].EditorSetFontSizeScale(itemName, fontFamily, fontSizeInDouble, fontSizeScale);
      }

      [MessageHandlerEx]
      private void DlgItemSetTextColor(UInt64 hDialog, string itemName, UInt32 rgbaText, UInt32 rgbaSelectionBackground)
      {
         DialogManager.Instance[hDialog].EditorSetTextColor(itemName, rgbaText, rgbaSelectionBackground);
      }

      [MessageHandlerEx]
      private void DlgItemSetReadOnly(UInt64 hDialog, string itemName, bool bReadyOnly, BinaryWriter replies)
      {
         // The reply is whatever SetItemReadOnly returns for the item.
         replies.Write(DialogManager.Instance[hDialog].SetItemReadOnly(itemName, bReadyOnly));
      }

      [MessageHandlerEx]
      private void DlgItemGetSelText(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
         string selectedText = DialogManager.Instance[hDialog].GetSelText(itemName);

         // The reply is the item's currently selected text.
         BufferService._WriteString(replies, selectedText);
      }

      [MessageHandlerEx]
      private void DlgItemReplaceSel(UInt64 hDialog, string itemName, string newText, bool canUndo, BinaryWriter replies)
      {
         DialogManager.Instance[hDialog].ReplaceSelText(itemName, newText, canUndo);
      }

      [MessageHandlerEx]
      private void DlgItemAddString(UInt64 hDialog, string itemName, string str, BinaryWriter replies)
      {
         // The reply is the index at which the panel inserted the string.
         int nInsertedIndex = DialogManager.Instance[hDialog].SelectorAddItem(itemName, str);

         replies.Write(nInsertedIndex);
      }

      #region Context menu

      private void _RegisterDlgItemSetContextMenu()
      {
         // The menu arrives as a nested tree, so this handler reads the raw stream itself.
         RegisterHandler("DlgItemSetContextMenu", DlgItemSetContextMenu);
      }

      /// <summary>
      /// Reads a uint count of top-level entries, then that many entries, each of which may nest
      /// further. A count of 0 gives an empty menu.
      /// </summary>
      private static UIMContextMenu _GetContextMenu(BinaryReader inputs)
      {
         var contextMenu = new UIMContextMenu();
         UInt32 numberOfContextMenuItem = inputs.ReadUInt32();
         for (UInt32 i = 0; i < numberOfContextMenuItem; i++)
         {
            contextMenu.Items.Add(_GetContextMenuItem(inputs));
         }
         return contextMenu;
      }

      /// <summary>
      /// Per-entry wire format: a separator flag, and if it is true nothing more follows. Otherwise
      /// checked, enabled, id, text, tooltip and command id follow, then an int child count and
      /// that many entries in the same format, depth-first. For example, false, false, true, "a",
      /// "Cut", "", "cut", 0 is an enabled leaf item with its tooltip turned off.
      /// </summary>
      private static UIMItem _GetContextMenuItem(BinaryReader inputs)
      {
         if (inputs.ReadBoolean())
         {
            return new UIMSeparator();
         }
         else
         {
            var contextMenuItem = new UIMContextMenuItem();
            contextMenuItem.IsChecked = inputs.ReadBoolean();
            contextMenuItem.IsEnabled = inputs.ReadBoolean();
            contextMenuItem.Id = BufferService._ReadString(inputs);
            contextMenuItem.Text = BufferService._ReadString(inputs);
           //We want the context menu tooltip to be shown only when one is specified.
            contextMenuItem.ToolTip = BufferService._ReadString(inputs);
            // The tooltip is typed object, so it is cast back to string before LINQ Count() counts
            // its characters. An empty tooltip turns tooltip display off.
            contextMenuItem.IsToolTipEnabled = ((string)contextMenuItem.ToolTip).Count() != 0;
            contextMenuItem.CmdId = BufferService._ReadString(inputs);

            int numberOfChild = inputs.ReadInt32();
            for (int i = 0; i < numberOfChild; i++)
            {
               contextMenuItem.Items.Add(_GetContextMenuItem(inputs));
            }
            return contextMenuItem;
         }
      }

      /// <summary>
      /// Walks the item tree depth-first and sets each ImageUri from the command service by item
      /// id, skipping separators. With bSkipComplexItems set, a complex item with children gets no
      /// image of its own while its children do. A complex item without children still gets one.
      /// </summary>
      private static void _SetupItemImagesWithRibbon(UIMItemCollection items, bool bSkipComplexItems)
      {
         foreach (UIMItem item in items)
         {
            if (item is UIMSeparator)
            {
               //Not applicable.
               continue;
            }
            else if (item is UIMComplexItem)
            {
               UIMComplexItem complexItem = item as UIMComplexItem;

               _SetupItemImagesWithRibbon(complexItem.Items, bSkipComplexItems);

               if (bSkipComplexItems && complexItem.Items.Count > 0)
               {
                  //No need to set the image for the complex item
                  continue;
               }
            }

            item.ImageUri = Inventor.IPC.ModuleInterface.CmdService.GetCmdImage(item.Id, false);
         }
      }

      /// <summary>
      /// Wire order is dialog handle, item name, then the menu tree. The menu replaces whatever
      /// menu the item had.
      /// </summary>
      private void DlgItemSetContextMenu(string messageName, BinaryReader inputs, BinaryWriter replies)
      {
         UInt64 hDialog = inputs.ReadUInt64();
         string itemName = BufferService._ReadString(inputs);
         UIMContextMenu contextMenu = _GetContextMenu(inputs);

         DialogManager.Instance[hDialog].SetContextMenu(itemName, contextMenu);
      }
      #endregion

      [MessageHandlerEx]
      private void DlgItemOnBeginItemCmd(UInt64 hDialog, string itemName)
      {
          // Forwards the start of an item command to the panel, with no reply.
          DialogManager.Instance[hDialog].OnBeginItemCmd(itemName);
      }

      [MessageHandlerEx]
      private void DlgItemOnEndItemCmd(UInt64 hDialog, string itemName)
      {
          // Forwards the end of an item command to the panel, with no reply.
          DialogManager.Instance[hDialog].OnEndItemCmd(itemName);
      }

      [MessageHandlerEx]
      private void DlgItemSetValueDriven(UInt64 hDialog, string itemName, Boolean isValueDriven)
      {
          // Passes the value-driven flag to the panel for the named item.
          DialogManager.Instance[hDialog].SetIsValueDriven(itemName,  isValueDriven);
      }

      [MessageHandlerEx]
      private void DlgItemIsValueDriven(UInt64 hDialog, string itemName, BinaryWriter replies)
      {
          // The reply is the item's value-driven flag as a boolean.
          bool bValueDriven = DialogManager.Instance[hDialog].IsValueDriven(itemName);

          replies.Write(bValueDriven);
      }
      #endregion

      #region DlgItem - String Object

      [MessageHandlerEx]
      private void DlgItemPopupEditor(UInt64 hDialog, String itemName)
      {
          // Opens the item's popup editor on the panel.
          DialogManager.Instance[hDialog].PopupEditor(itemName);
      }
      
      [MessageHandlerEx]
      private void DlgItemShowString(UInt64 hDialog, String itemName, int nIndex, bool bVisible)
      {
         // Shows or hides one entry of a selector item by index.
         DialogManager.Instance[hDialog].SelectorShowItem(itemName, nIndex, bVisible);
      }

      [MessageHandlerEx]
      private void DlgItemInsertString(UInt64 hDialog, String itemName, int nIndex, string str, BinaryWriter replies)
      {
         // The reply echoes the requested index rather than a position reported by the panel.
         DialogManager.Instance[hDialog].SelectorInsertItem(itemName, nIndex, str);
         replies.Write(nIndex);
      }

      [MessageHandlerEx]
      private void DlgItemDeleteString(UInt64 hDialog, String itemName, int nIndex, BinaryWriter replies)
      {
         // The reply is the panel's own result from deleting the entry.
         int retValue = DialogManager.Instance[hDialog].SelectorDeleteItem(itemName, nIndex);
         replies.Write(retValue);
      }

      [MessageHandlerEx]
      private void DlgItemResetContent(UInt64 hDialog, String itemName)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         // Clearing runs with this item's ActiveItemChanged notification blocked for its duration.
         using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.ActiveItemChanged))
         {
            panel.SelectorResetContent(itemName);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetCurSelByText(UInt64 hDialog, String itemName, string text, BinaryWriter replies)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         // The resulting selection index is read while the blocker is still active and written as
         // the reply.
         using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.ActiveItemChanged))
         {
            panel.SelectorSetCurSel(itemName, text);
            replies.Write(panel.selectorGetCurSel(itemName));
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetCurSel(UInt64 hDialog, String itemName, int nIndex, BinaryWriter replies)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         // Selects by index with ActiveItemChanged blocked, then replies with the index the
         // selector actually holds afterwards.
         using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.ActiveItemChanged))
         {
            panel.SelectorSetCurSel(itemName, nIndex);
            replies.Write(panel.selectorGetCurSel(itemName));
         }
      }

      [MessageHandlerEx]
      private void DlgItemGetCurSel(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the selector's current selection index.
         replies.Write(DialogManager.Instance[hDialog].selectorGetCurSel(itemName));
      }


      [MessageHandlerEx]
      private void DlgItemGetSiblings(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is a count followed by that many strings. A null sibling list is written as a
         // count of 0.
         var siblings = DialogManager.Instance[hDialog].SelectorGetSiblings(itemName);
         if (null != siblings)
         {
            BufferService._Write(replies, siblings.Count());
            foreach (var sibling in siblings)
            {
               BufferService._WriteString(replies, sibling);
            }
         }
         else
         {
            BufferService._Write(replies, 0);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetItemData(UInt64 hDialog, String itemName, int nIndex, UInt64 hData, BinaryWriter replies)
      {
         // The reply maps success to 0 and failure to -1.
         var isSucceeded = DialogManager.Instance[hDialog].SelectorSetItemData(itemName, nIndex, hData);
         replies.Write(isSucceeded ? 0 : -1);
      }

      [MessageHandlerEx]
      private void DlgItemGetItemData(UInt64 hDialog, String itemName, int nIndex, BinaryWriter replies)
      {
         // The reply is the 64-bit data value stored on the entry.
         UInt64 itemData = DialogManager.Instance[hDialog].SelectorGetItemData(itemName, nIndex);
         replies.Write(itemData);
      }

      [MessageHandlerEx]
      private void DlgItemFindStringExact(UInt64 hDialog, String itemName, int nIndexStart, string str, BinaryWriter replies)
      {
         // The reply is the index of the exact match the panel found, searching from nIndexStart.
         int nMatchedIndex = DialogManager.Instance[hDialog].SelectorFindStringExact(itemName, nIndexStart, str);
         replies.Write(nMatchedIndex);
      }

      [MessageHandlerEx]
      private void DlgItemGetCount(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the number of entries in the selector.
         int nCount = DialogManager.Instance[hDialog].SelectorGetCount(itemName);
         replies.Write(nCount);
      }

      [MessageHandlerEx]
      private void DlgItemGetLBText(UInt64 hDialog, String itemName, int nIndex, BinaryWriter replies)
      {
         // The reply is the text of the entry at nIndex.
         BufferService._WriteString(replies, DialogManager.Instance[hDialog].SelectorGetLBText(itemName, nIndex));
      }

      [MessageHandlerEx]
      private void DlgItemSelectString(UInt64 hDialog, String itemName, int nStartAfter, string str, BinaryWriter replies)
      {
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         // Selection by text runs with ActiveItemChanged blocked, and the matched index is the
         // reply.
         using (new UIMRecursiveMessageBlocker(itemName, panel, EUIMNotifyCode.ActiveItemChanged))
         {
            int nMatchedIndex = panel.SelectorSelectString(itemName, nStartAfter, str);
            replies.Write(nMatchedIndex);
         }
      }
      
      [MessageHandlerEx]
      private void DlgItemSelectItemEnabled(UInt64 hDialog, String itemName, int nIndex, bool bEnable, BinaryWriter replies)
      {
         // Enables or disables one selector entry by index. The reply writer is not written to.
         DialogManager.Instance[hDialog].SelectorItemEnabled(itemName, nIndex, bEnable);
      }
      #endregion

      #region DlgItem - Stateful Object

      [MessageHandlerEx]
      private void DlgItemSetState(UInt64 hDialog, String itemName, int nState)
      {
         // Passes the integer state to the panel for the named item.
         DialogManager.Instance[hDialog].SetState(itemName, nState);
      }

      [MessageHandlerEx]
      private void DlgItemSetClientState(UInt64 hDialog, String itemName, int nState)
      {
          // Passes the client-side integer state to the panel for the named item.
          DialogManager.Instance[hDialog].SetClientState(itemName, nState);
      }
      #endregion

      #region DlgItem - Tip Assist
      [MessageHandlerEx]
      private void DlgItemSetToolTip(UInt64 hDialog, String itemName, String toolTip)
      {
         // An unknown dialog is ignored. When the resource table has no entry for the item, one is
         // added that carries only this tooltip; existing entries are left unchanged. The tooltip
         // is then set on the item itself.
         var dialog = DialogManager.Instance.Find(hDialog);
         if (dialog == null)
         {
            return;
         }

         if (!dialog.CmdRes.Contains(itemName))
         {
            dialog.CmdRes.Add(itemName, new UIMItemMeta { ToolTip = toolTip });
         }

         DialogManager.Instance[hDialog].SetToolTip(itemName, toolTip);
      }

      [MessageHandlerEx]
      private void DlgItemSetToolTipId(UInt64 hDialog, String itemName, String toolTipId)
      {
         // Resolves the id to a localised string through ResourceRetriever using the current UI
         // culture. The panel is null when the dialog is unknown. An empty or unresolved result
         // leaves the tooltip unchanged.
         var panel = DialogManager.Instance.Find(hDialog)?.Panel;
         var localizedToolTip = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(toolTipId, typeof(String), panel , CultureInfo.CurrentUICulture) as String;
         if (!string.IsNullOrEmpty(localizedToolTip))
         {
            DialogManager.Instance[hDialog].SetToolTip(itemName, localizedToolTip);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetErrorToolTipId(UInt64 hDialog, String itemName, String toolTipId)
      {
         // Same resolution as DlgItemSetToolTipId, but the result becomes the item's error
         // tooltip.
         var panel = DialogManager.Instance.Find(hDialog)?.Panel;
         var localizedToolTip = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(toolTipId, typeof(String), panel, CultureInfo.CurrentUICulture) as String;
         if (!string.IsNullOrEmpty(localizedToolTip))
         {
            DialogManager.Instance[hDialog].SetErrorToolTip(itemName, localizedToolTip);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetImageUriId(UInt64 hDialog, String itemName, string imageUriId)
      {
         // The id is resolved to a Uri. Nothing changes when the resolution does not yield one.
         var panel = DialogManager.Instance.Find(hDialog)?.Panel;
         var localizedImageUri = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(imageUriId, typeof(Uri), panel, CultureInfo.CurrentUICulture) as Uri;
         if (localizedImageUri != null)
         {
            DialogManager.Instance[hDialog].SetImageUri(itemName, localizedImageUri);
         }
      }
      #endregion

      [MessageHandlerEx]
      private void DlgItemSetLabel(UInt64 hDialog, string itemName, string label)
      {
         // Sets the item label text directly, without a resource lookup.
         DialogManager.Instance[hDialog].SetLabel(itemName, label);
      }

      [MessageHandlerEx]
      private void DlgSetIsActiveTabPane(UInt64 hDialog, bool bIsActiveTabPane)
      {
         // The null-conditional chain makes an unknown dialog or a missing panel a no-op.
         DialogManager.Instance.Find(hDialog)?.Panel?.SetIsActiveTabPane(bIsActiveTabPane);
      }
      
      [MessageHandlerEx]
      private void SetCommitError(UInt64 hDialog, bool bCommitError)
      {
         // Same null-safe chain; passes the commit-error flag to the panel.
         DialogManager.Instance.Find(hDialog)?.Panel?.SetCommitError(bCommitError);
      }

      #region DlgItem - Gauge Object

      [MessageHandlerEx]
      private void DlgItemSetFilled(UInt64 hDialog, String itemName, int nFilled)
      {
         // Passes the filled amount to the gauge item.
         DialogManager.Instance[hDialog].SetFilled(itemName, nFilled);
      }
      #endregion

      #region Selection Button

      [MessageHandlerEx]
      private void DlgItemSetSelectionCount(UInt64 hDialog, String itemName, int nCount)
      {
         // Passes the selection count to the selection button item.
         DialogManager.Instance[hDialog].SetSelectionCount(itemName, nCount);
      }

      [MessageHandlerEx]
      private void DlgItemShowSelectionCount(UInt64 hDialog, String itemName, bool bShow)
      {
         // Shows or hides the selection count on the button.
         DialogManager.Instance[hDialog].ShowSelectionCount(itemName, bShow);
      }

      [MessageHandlerEx]
      private void DlgItemShowImage(UInt64 hDialog, String itemName, bool bShow)
      {
         // Shows or hides the image on the button.
         DialogManager.Instance[hDialog].ShowImage(itemName, bShow);
      }

      [MessageHandlerEx]
      private void DlgItemSetSelectButtonGuidance(UInt64 hDialog, String itemName, string styleKey)
      {
         // Resolves the style key to a guidance object under the current UI culture. Nothing
         // changes when the key does not resolve.
         var panel = DialogManager.Instance.Find(hDialog)?.Panel;
         var localizedSelectButtonGuidance
             = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(styleKey, typeof(UIMSelectButtonGuidance), panel, CultureInfo.CurrentUICulture) as UIMSelectButtonGuidance;
         if (localizedSelectButtonGuidance != null)
         {
            DialogManager.Instance[hDialog].SetSelectButtonGuidance(itemName, localizedSelectButtonGuidance);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSetSelectButtonGuidanceWithToolTipId(UInt64 hDialog, String itemName, string styleKey, string tooltipKey)
      {
         // Both lookups run independently, so either can take effect without the other.
         DlgItemSetSelectButtonGuidance(hDialog, itemName, styleKey);
         DlgItemSetToolTipId(hDialog, itemName, tooltipKey);
      }

      [MessageHandlerEx]
      private void GetSelectButtonPrompt(UInt64 hDialog, string key, bool bMultipleSelection, BinaryWriter replies)
      {
         // A prompt cached on the panel is used first. Otherwise the key is resolved from
         // resources. The reply is the prompt text for single or multiple selection as
         // bMultipleSelection asks.
         UIMSelectButtonPrompt prompt = DialogManager.Instance[hDialog].GetSelectButtonPrompt(key);

         if (null == prompt)
         {
            // Fetch it from the resource file if it is not cached.
            UIMCmdPanel panel = DialogManager.Instance.Find(hDialog)?.Panel;
            prompt = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(key, typeof(UIMSelectButtonPrompt), panel, CultureInfo.CurrentUICulture)
               as UIMSelectButtonPrompt;
         }

         BufferService._WriteString(replies, prompt?.GetText(bMultipleSelection));
      }

      [MessageHandlerEx]
      private void LoadStringRes(UInt64 hDialog, string stringKey, BinaryWriter replies)
      {
         // Replies "" for an unknown dialog or an unresolved key, otherwise the localised string.
         UIMCmdPanel panel = DialogManager.Instance[hDialog];
         if (panel == null)
         {
            BufferService._WriteString(replies, "");
            return;
         }

         string stringRes = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(stringKey, typeof(string), panel, CultureInfo.CurrentUICulture) as string;
         if (stringRes == null)
         {
            BufferService._WriteString(replies, "");
            return;
         }

         BufferService._WriteString(replies, stringRes);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonAddFilter(UInt64 hDialog, String itemName, string filterKey)
      {
         // The filter's id is the key itself, and its UI comes from resolved item metadata. An
         // unresolved key adds nothing.
         var panel = DialogManager.Instance.Find(hDialog)?.Panel;
         UIMItemMeta filterMeta = Autodesk.UIModel.ModuleInterface.ResourceRetriever.Convert(filterKey, typeof(UIMItemMeta), panel, CultureInfo.CurrentUICulture) as UIMItemMeta;
         if (filterMeta != null)
         {
             UIMSelectButtonFilter filter = new UIMSelectButtonFilter() { Id = filterKey }; 
             filter.SetupUI(filterMeta);

             DialogManager.Instance[hDialog].SelectButtonAddFilter(itemName, filter);
         }
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonRemoveFilter(UInt64 hDialog, String itemName, string filterKey)
      {
         // Removes one filter by key from the select button.
         DialogManager.Instance[hDialog].SelectButtonRemoveFilter(itemName, filterKey);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonRemoveAllFilters(UInt64 hDialog, String itemName)
      {
         // Removes every filter from the select button.
         DialogManager.Instance[hDialog].SelectButtonRemoveAllFilters(itemName);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonActivateFilter(UInt64 hDialog, String itemName, string filterKey)
      {
         // Makes the filter with the given key the active one.
         DialogManager.Instance[hDialog].SelectButtonActivateFilter(itemName, filterKey);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonGetAllFilters(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the list of filter keys as BufferService writes a list of strings.
         List<string> filterKeys = DialogManager.Instance[hDialog].SelectButtonGetAllFilters(itemName);
         BufferService._Write(replies, filterKeys);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonGetColorIndex(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the select button's colour index as an int.
         int index = DialogManager.Instance[hDialog].SelectButtonGetColorIndex(itemName);
         BufferService._Write(replies, index);
      }

      [MessageHandlerEx]
      private void DlgItemShowSelectionColor(UInt64 hDialog, String itemName, bool bShow)
      {
         // Shows or hides the selection colour on the button.
         DialogManager.Instance[hDialog].ShowSelectionColor(itemName, bShow);
      }

      [MessageHandlerEx]
      private void DlgItemSelectButtonSetRequiredState(UInt64 hDialog, String itemName, int nRequireState)
      {
         // Passes the required-state value to the select button.
         DialogManager.Instance[hDialog].SelectButtonSetRequiredState(itemName, nRequireState);
      }
      #endregion

      #region Table

      [MessageHandlerEx]
      private void DlgItemTableSetRequiredState(UInt64 hDialog, String itemName, int state)
      {
         // Passes the required-state value to the table item.
         DialogManager.Instance[hDialog].TableSetRequiredState(itemName, state);
      }
      #endregion

      #region Range Vector Edit Control
      [MessageHandlerEx]
      private void DlgItemSetParameterName(UInt64 hDialog, String itemName, string paramName)
      {
          // Sets the parameter name on the range vector edit control.
          DialogManager.Instance[hDialog].RVECSetParameterName(itemName, paramName);
      }

      [MessageHandlerEx]
      private void DlgItemGetParameterName(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
          // The reply is the parameter name as a string.
          string paramName = DialogManager.Instance[hDialog].RVECGetParameterName(itemName);
          BufferService._WriteString(replies, paramName);
      }

      [MessageHandlerEx]
      private void DlgItemSetToleranceValueChanged(UInt64 hDialog, String itemName)
      {
          // Marks the tolerance value of the range vector edit control as changed.
          DialogManager.Instance[hDialog].RVECSetToleranceValueChanged(itemName);
      }

      [MessageHandlerEx]
      private void ActiveRVECSetSelectionLocked(UInt64 hDialog, bool bLocked)
      {
         // Locks or unlocks selection on the panel's active editor rather than on a named item.
         DialogManager.Instance[hDialog].ActiveEditorSetSelectionLocked(bLocked);
      }

      [MessageHandlerEx]
      private void DlgItemGetActiveRVECUITypeName(UInt64 hDialog, BinaryWriter replies)
      {
          // The reply is the type name of the active range vector control's UI.
          string uiTypeName = DialogManager.Instance[hDialog].ActiveRVECUITypeName();
          BufferService._WriteString(replies, uiTypeName);
      }

      [MessageHandlerEx]
      private void DlgItemGetRVECRange(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
          // The reply starts with a presence flag. When it is true, lower bound, lower-inclusive
          // flag, upper bound and upper-inclusive flag follow. When there is no range, false is
          // written alone.
          UIMRvecRange range = DialogManager.Instance[hDialog].RVECGetRange(itemName);
          if (range != null)
          {
              BufferService._Write(replies, true);
              BufferService._Write(replies, range.LowerRange);
              BufferService._Write(replies, range.LowerInclude);
              BufferService._Write(replies, range.UpperRange);
              BufferService._Write(replies, range.UpperInclude);
          }
          else
          {
              BufferService._Write(replies, false);
          }
      }

      #endregion

      #region Auto Resizing

      [MessageHandlerEx]
      private void Resize(UInt64 hUI, UInt32 cx, UInt32 cy)
      {
         // hUI is the window hosting the panel, not a dialog handle. The panel is taken from that
         // window's root visual.
         Control uiControl = GetPropertyPanel(hUI);

         if (uiControl != null)
         {
            IAutoResizablePanel autoResizeUI = uiControl as IAutoResizablePanel;
            // Skipped while the panel is auto-resizing itself. Sizes arrive in device pixels and
            // are converted to WPF units.
            if (autoResizeUI != null &&
                !autoResizeUI.IsAutoResizing)
            {
               Size sz = InterOper.GDISizeToWPFSize(cx, cy);

               uiControl.Width = sz.Width;
               // Force the changes to be applied to cmdPanel.Height if the initial Width & Height are identical, the update of Height will not be applied.
               if (!Double.IsNaN(uiControl.Height) || uiControl.ActualHeight != sz.Height)
               {
                  // It was observed that adding 2 pixels to the height actually prevents the scroll view bar
                  // from appearing when the panel is overflow.
                  uiControl.Height = sz.Height + 2;
               }

               // When a resize arrives while the panel is handling oversize,
               // AutoResizeAfterOversize is set on the panel.
               if (autoResizeUI.IsHandlingOversize == true)
               {
                  autoResizeUI.AutoResizeAfterOversize = true;
               }
            }
         }
      }

      [MessageHandlerEx]
      private void AutoSize(UInt64 hUI)
      {
         Control uiControl = GetPropertyPanel(hUI);

         if (uiControl != null)
         {
            // Double.NaN is Auto, so the panel sizes to its content.
            uiControl.Height = Double.NaN;
         }
      }

      #endregion

      #region Cmd Applied

      [MessageHandlerEx]
      private void CmdApplied(UInt64 hDialog)
      {
        // After a command is applied, the panel saves its last-used and document session presets
        // and persists its UI states. When ADP is enabled it then reports preset usage.
        UIMCmdPanel panel = DialogManager.Instance[hDialog];
        if (panel != null)
        {
            panel.SaveLastUsedPreset();
            panel.SaveDocSessionPreset();

            //Persist panel-specific UI states.
            var ps = new AdPersistUIStates();
            ps.Persist(panel);

            if (ADPUtility.GetADPEnabled())
            {
                var presetContainer = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);
                if (presetContainer != null)
                {
                    var activatedPreset = presetContainer.SelectedPreset;
                    if (activatedPreset != null)
                    {
                        // Only built-in presets with a non-empty ADP name are reported, together
                        // with the set's dirty flag.
                        if (activatedPreset.IsBuiltIn &&
                            !String.IsNullOrEmpty(activatedPreset.ADPName))
                        {
                            ADPUtil.PP_Preset_ActivatedBuiltInPresets(CmdPanel.FindByItem(panel), activatedPreset.ADPName, presetContainer.Dirty);
                        }
                    }

                    if (presetContainer.HasBuiltInPresets == true)
                    {
                        // Reports whether built-in presets are shown, only for sets that have
                        // built-in presets.
                        ADPUtil.PP_Preset_ShowBuiltInPresets(CmdPanel.FindByItem(panel), presetContainer.ShowBuiltInPresets);
                    }
                }
            }
        }
      }
      #endregion
      #region Preset
      /// <summary>
      /// Applies the current set of presets
      /// </summary>
      /// <param name="hDialog">The dialog window handle</param>
      [MessageHandlerEx]
      private void ApplyCurrentPreset(UInt64 hDialog)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            panel.ApplyCurrentPreset();
         }
      }

      /// <summary>
      /// Applies the preset given by its ID to the associated panel
      /// </summary>
      /// <param name="hDialog">The dialog window handle</param>
      /// <param name="presetId">The preset's ID</param>
      /// <param name="presetName">The preset's name used for reporting errors</param>
      /// <param name="bForce">Indicate whether or not to apply the preset forcibly</param>
      [MessageHandlerEx]
      private void ApplyPreset(UInt64 hDialog, string presetId, string presetName, Boolean bForce)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            panel.ApplyPreset(presetId, presetName, bForce);
         }
      }

      /// <summary>
      /// Applies the panel's system default preset, if defined; otherwise a pre-defined built-in preset based on the active unit system
      /// </summary>
      /// <param name="hDialog">The window handle to the associated dialog</param>
      /// <param name="bForce">True if inputs are not to be reapplied even if the dirty flag is set; false if inputs are to be reapplied in this case</param>
      [MessageHandlerEx]
      private void ApplyDefaultPreset(UInt64 hDialog, Boolean bForce)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            panel.ApplyDefaultPreset(bForce);
         }
      }

      [MessageHandlerEx]
      private void SetPresetDirtyIgnored(UInt64 hDialog, bool bValue)
      {
         // Sets the dirty-ignored flag on the panel's presets. An unknown handle is ignored.
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            panel.SetPresetDirtyIgnored(bValue);
         }
      }

      [MessageHandlerEx]
      private void GetPresetDirtyIgnored(UInt64 hDialog, BinaryWriter replies)
      {
         var panel = DialogManager.Instance[hDialog];
         // Replies false for an unknown dialog, otherwise the panel's dirty-ignored flag.
         var isDirtyIgnored = false;

         if (panel != null)
         {
            isDirtyIgnored = panel.GetPresetDirtyIgnored();
         }

         replies.Write(isDirtyIgnored);
      }
      #endregion

      #region Overlapping

      [MessageHandlerEx]
      private void SetupControlPadding(UInt64 hDialog, UInt32 left, UInt32 top, UInt32 right, UInt32 bottom)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            // Applies only to standalone preset controls. Height grows by top plus bottom so the
            // content keeps its height inside the padding; for example, Height 40 with top 4 and
            // bottom 6 becomes 50. A NaN Height stays NaN. The values are used as given.
            var iControl = panel.UI as Autodesk.UIModel.UIMPresetUserControl;
            if (iControl != null)
            {
               iControl.Padding = new Thickness(left, top, right, bottom);
               iControl.Height = iControl.Height + top + bottom;
            }
         }
      }

      [MessageHandlerEx]
      private void SetupControlWidth(UInt64 hDialog, Int32 width)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            var iControl = panel.UI as Autodesk.UIModel.UIMPresetUserControl;
            if (iControl != null)
            {
               // The width is converted from device pixels to WPF units. The 0 height argument is
               // only there to fill the call.
               var size = InterOper.GDISizeToWPFSize((uint)width, 0);
               iControl.Width = size.Width;
            }
         }
      }

      [MessageHandlerEx]
      private void SetupControlBgColor(UInt64 hDialog, UInt32 color)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            var iControl = panel.UI as Autodesk.UIModel.UIMPresetUserControl;
            if (iControl != null)
            {
               // The low byte is red, the next is green and the third is blue; the top byte is
               // ignored. For example, 0x00336699 gives R 0x99, G 0x66, B 0x33.
               var c = Color.FromRgb((Byte)(color & 0x0000ff), (Byte)((color & 0x00ff00) >> 8), (Byte)((color & 0xff0000) >> 16));
               iControl.Background = new SolidColorBrush(c);
            }
         }
      }

      [MessageHandlerEx]
      private void GetControlIsLastUIElementFocused(UInt64 hDialog, BinaryWriter replies)
      {
         var panel = DialogManager.Instance[hDialog];
         // Replies false unless keyboard focus is inside the panel's UI.
         if ((panel == null) ||
             (panel.UI == null) ||
             (panel.UI.IsKeyboardFocusWithin == false))
         {
            replies.Write(false);
            return;
         }

         var lastFocusedUIElement = Keyboard.FocusedElement as FrameworkElement;
         if (lastFocusedUIElement != null)
         {
            // Different from DependencyObject.PredictFocus, this method takes focus trap 
            // into consideration and returns false if the object is not the last focusable
            // element with current trap. 
            var bottomMost = lastFocusedUIElement.PredictFocus(FocusNavigationDirection.Right) as FrameworkElement;
            // The focused element counts as last when predicting focus to the Right yields no
            // FrameworkElement.
            replies.Write((bottomMost == null) ? true : false);
         }
         else
         {
            replies.Write(false);
         }
      }

      [MessageHandlerEx]
      private void GetControlIsFirstUIElementFocused(UInt64 hDialog, BinaryWriter replies)
      {
         var panel = DialogManager.Instance[hDialog];
         // Replies false unless keyboard focus is inside the panel's UI.
         if ((panel == null) ||
             (panel.UI == null) ||
             (panel.UI.IsKeyboardFocusWithin == false))
         {
            replies.Write(false);
            return;
         }

         var lastFocusedUIElement = Keyboard.FocusedElement as FrameworkElement;
         if (lastFocusedUIElement != null)
         {
            // Different from DependencyObject.PredictFocus, this method takes focus trap 
            // into consideration and returns false if the object is not the last focusable
            // element with current trap. 
            var firstMost = lastFocusedUIElement.PredictFocus(FocusNavigationDirection.Left) as FrameworkElement;
            // Mirror of the last-element check: predicting focus to the Left from the focused
            // element must yield no FrameworkElement.
            replies.Write((firstMost == null) ? true : false);
         }
         else
         {
            replies.Write(false);
         }
      }

      [MessageHandlerEx]
      private void GetIsFocused(UInt64 hDialog, BinaryWriter replies)
      {
         var panel = DialogManager.Instance[hDialog];
         // Replies true only when focus is within the panel's UI and the focused element is a
         // FrameworkElement.
         if ((panel == null) ||
             (panel.UI == null) ||
             (panel.UI.IsKeyboardFocusWithin == false))
         {
            replies.Write(false);
            return;
         }

         var lastFocusedUIElement = Keyboard.FocusedElement as FrameworkElement;
         replies.Write((lastFocusedUIElement != null) ? true : false);
      }

      #endregion

      #region Dialog - List Control Extension

      [MessageHandlerEx]
      private void DlgListCtrlDeleteRow(UInt64 hDialog, String itemName, int iRow)
      {
         // Deletes one row of the list control by index.
         DialogManager.Instance[hDialog].DlgListCtrlDeleteRow(itemName, iRow);
      }

      [MessageHandlerEx]
      private void DlgListCtrlSetItemText(UInt64 hDialog, String itemName, int iRow, int iCol, String itemValue)
      {
         // Writes text into one cell, addressed by row and column.
         DialogManager.Instance[hDialog].DlgListCtrlSetItemText(itemName, iRow, iCol, itemValue);
      }

      [MessageHandlerEx]
      private void GetIsHUDAndFullySelected(UInt64 hudHwnd, BinaryWriter replies)
      {
         bool isFullySelected = false;

         // The reply is two booleans: whether the handle is the HUD window, then the
         // full-selection state. That state comes from the HUD when it is the HUD, and from the
         // floating value controller otherwise.
         bool bIsHUD = (HUDController.Instance.WindowHandle == hudHwnd);
         if (bIsHUD)
         {
            isFullySelected = HUDController.Instance.IsFullySelected();
         }
         else
         {
            isFullySelected = FloatingRvecControler.Instance.IsFullySelected();
         }

         replies.Write(bIsHUD);
         replies.Write(isFullySelected);

         return;
      }

      [MessageHandlerEx]
      private void HUDWantsInput(BinaryWriter replies)
      {
         // The reply is the HUD's wants-input flag.
         bool wantsInput = HUDController.Instance.HUDWantsInput();

         replies.Write(wantsInput);

         return;
      }

      [MessageHandlerEx]
      private void DlgItemGetHighlightNew(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // Replies true when the highlight manager reports Visible for this dialog and item.
         // Otherwise it falls back to a complex item's own HighlightNew. An unknown dialog replies
         // false.
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            var visibilityValue = PanelHighlightManager.Instance.GetVisibility(panel.DialogName, itemName);
            if (visibilityValue != Visibility.Visible)
            {
               //If the look up fails, try resolve the item in the panel.
               //Multi-valued property panel item ids may be of the form "optionName.propertyName".
               var complexItem = panel.Find(itemName, true) as UIMComplexItem;
               if (complexItem != null)
                  visibilityValue = complexItem.HighlightNew;
            }
            BufferService._Write(replies, visibilityValue == Visibility.Visible);
         }
         else
            BufferService._Write(replies, false);
      }

      [MessageHandlerEx]
      private void DlgItemSetHighlightNew(UInt64 hDialog, String itemName)
      {
         // A click is registered for any id that does not resolve to a complex item, including an
         // id Find does not resolve at all.
         var panel = DialogManager.Instance[hDialog];
         if (panel != null)
         {
            //Multi-valued property panel item ids may be of the form "optionName.propertyName".
            //If the item has children, do not register a click, the risk of false positives on
            //the complex item is too high.
            var complexItem = panel.Find(itemName, true) as UIMComplexItem;
            if (complexItem == null)
               PanelHighlightStates.Instance.RegisterClick(panel.DialogName, itemName, true);
         }
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetItemText(UInt64 hDialog, String itemName, int iRow, int iCol, BinaryWriter replies)
      {
         // The reply is the cell's text as a string.
         string itemContentValue = DialogManager.Instance[hDialog].DlgListCtrlGetItemText(itemName, iRow, iCol);
         BufferService._WriteString(replies, itemContentValue);

      }

      [MessageHandlerEx]
      private void DlgListCtrlSetSelectedIndex(UInt64 hDialog, String itemName, int iRow)
      {
         // Makes the given row the list control's active row.
         DialogManager.Instance[hDialog].DlgListCtrlSetActiveRow(itemName, iRow);
      }

      [MessageHandlerEx]
      private void DlgListCtrlSetRowExpanded(UInt64 hDialog, String itemName, int iRow, Boolean isExpanded)
      {
         // Expands or collapses the given row.
         DialogManager.Instance[hDialog].DlgListCtrlSetRowExpanded(itemName, iRow, isExpanded);
      }

      [MessageHandlerEx]
      private void DlgListCtrlSetRowSelectedState(UInt64 hDialog, String itemName, int iRow, bool bSelected)
      {
         // Sets the selected state of the given row.
         DialogManager.Instance[hDialog].DlgListCtrlSetRowSelectedState(itemName, iRow, bSelected);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetRowSelectedState(UInt64 hDialog, String itemName, int iRow, BinaryWriter replies)
      {
             // The reply is the row's selected state as a boolean.
             bool selectedState = DialogManager.Instance[hDialog].DlgListCtrlGetRowSelectedState(itemName, iRow);
         BufferService._Write(replies, selectedState);
      }

      private void _RegisterDlgListCtrlSetGroupValues()
      {
         RegisterHandler("DlgListCtrlSetGroupValues", DlgListCtrlSetGroupValues);
      }

      /// <summary>
      /// Wire order is handle, list name, row, group name, a uint count and that many strings. The
      /// whole payload is read before the list is looked up. A non-list item or an invalid row
      /// discards the values. Refresh makes the collection view re-apply its sorting, filtering and
      /// grouping.
      /// </summary>
      private void DlgListCtrlSetGroupValues(string messageName, BinaryReader inputs, BinaryWriter replies)
      {
         var hDialog = inputs.ReadUInt64();
         string listControlName = BufferService._ReadString(inputs);
         int rowIndex = inputs.ReadInt32();
         string groupName = BufferService._ReadString(inputs);
         uint count = inputs.ReadUInt32();
         string[] groupValues = new string[count];
         for (uint i = 0; i < count; i++)
         {
            groupValues[i] = BufferService._ReadString(inputs);
         }

         var listControl = DialogManager.Instance[hDialog].Find(listControlName) as UIMListView;
         if (listControl != null)
         {
            if (listControl.IsValidRowIndex(rowIndex))
            {
               var listViewItem = listControl.Items[rowIndex] as UIMListViewItem;
               listViewItem.SetGroupValues(groupName, groupValues);
               listControl.ListCollectionView.Refresh();
            }
         }
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetGroupValues(UInt64 hDialog, String itemName, String groupName, BinaryWriter replies)
      {
         // The reply is always a list: the Text of each item in the first group whose Id matches.
         // It is empty when there is no group list or no such group.
         List<String> values = new List<string>();

         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            BufferService._Write(replies, values);
            return;
         }

         UIMListViewGroupItem group = listControl.GroupItems.FirstOrDefault(x => x.Id == groupName);
         if (group == null)
         {
            BufferService._Write(replies, values);
            return;
         }

         foreach (UIMItem item in group.Items)
         {
            values.Add(item.Text);
         }

         BufferService._Write(replies, values);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetGroupSelText(UInt64 hDialog, String itemName, String groupName, Int32 columnIndex, BinaryWriter replies)
      {
         // columnIndex indexes the group's items. A negative or out-of-range index, or an unknown
         // list or group, replies with an empty string. A UIMText item replies with its
         // SelectionText.
         if (columnIndex < 0)
         {
            BufferService._Write(replies, string.Empty);
            return;
         }

         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            BufferService._Write(replies, string.Empty);
            return ;
         }

         UIMListViewGroupItem group = listControl.GroupItems.FirstOrDefault(x => x.Id == groupName);
         if (group == null ||
             //Ensure that there are items and that the requested column name is valid.
             group.Items.Count == 0 || columnIndex >= group.Items.Count)
         {
            BufferService._Write(replies, string.Empty);
            return;
         }

         UIMText uimText = group.Items[columnIndex] as UIMText;

         if (uimText != null)
         {
            BufferService._Write(replies, uimText.SelectionText);
            return;
         }
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetSelectedIndex(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The active row index is cast to uint, so in an unchecked context -1 becomes 4294967295.
         uint selectedRowIndex = (uint)DialogManager.Instance[hDialog].DlgListCtrlGetActiveRowIndex(itemName);
         BufferService._Write(replies, selectedRowIndex);
      }

      [MessageHandlerEx]
      private void DlgListCtrlBeginEdit(UInt64 hDialog, String itemName, int iRow, int iCol)
      {
         // Starts editing the cell at the given row and column.
         DialogManager.Instance[hDialog].DlgListCtrlBeginEdit(itemName, iRow, iCol);
      }

      [MessageHandlerEx]
      private void DlgListCtrlEndEdit(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // Ends the current cell edit. The reply writer is not written to.
         DialogManager.Instance[hDialog].DlgListCtrlEndEdit(itemName);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetEditingCell(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // Both indices stay -1 unless the panel reports an editing cell, and the reply is row
         // then column.
         int rowIndex = -1;
         int columnIndex = -1;
         DialogManager.Instance[hDialog].DlgListCtrlGetEditingCell(itemName, ref rowIndex, ref columnIndex);

         BufferService._Write(replies, rowIndex);
         BufferService._Write(replies, columnIndex);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetRowCount(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the list control's row count.
         int rowCount = DialogManager.Instance[hDialog].DlgListCtrlGetRowCount(itemName);
         BufferService._Write(replies, rowCount);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetColumnCount(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the list control's column count.
         int colCount = DialogManager.Instance[hDialog].DlgListCtrlGetColumnCount(itemName);
         BufferService._Write(replies, colCount);
      }
      [MessageHandlerEx]
      private void DlgListCtrlDeleteAllItems(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // Removes every row from the list control.
         DialogManager.Instance[hDialog].DlgListCtrlDeleteAllItems(itemName);
      }

      private void _RegisterDlgListCtrlInsertRow()
      {
         RegisterHandler("DlgListCtrlInsertRow", DlgListCtrlInsertRow);
      }

      /// <summary>
      /// Wire order is handle, list name, column count, row index, then the column strings. The
      /// count comes before the row here, unlike the group-values message. The insert runs with
      /// ListCtrlRowInserted blocked for this list, and the view is refreshed only when InsertRow
      /// returns a row.
      /// </summary>
      private void DlgListCtrlInsertRow(string messageName, BinaryReader inputs, BinaryWriter replies)
      {
         var hDialog = inputs.ReadUInt64();
         string listControlName = BufferService._ReadString(inputs);
         uint columnCount = inputs.ReadUInt32();
         int rowIndex = inputs.ReadInt32();
         string[] columns = new string[columnCount];
         for (uint i = 0; i < columnCount; i++)
         {
            columns[i] = BufferService._ReadString(inputs);
         }
         
         var listControl = DialogManager.Instance[hDialog].Find(listControlName) as UIMListView;
         if (listControl != null)
         {
            var panel = DialogManager.Instance[hDialog];
            using (new UIMRecursiveMessageBlocker(listControl.Id, panel, EUIMNotifyCode.ListCtrlRowInserted))
            {
               if (listControl.InsertRow(rowIndex, ref columns) != null)
               {
                  listControl.ListCollectionView.Refresh();
               }
            }
         }
      }

      [MessageHandlerEx]
      private void GetDlgListCtrlItemId(UInt64 hDialog, String itemName, int row, BinaryWriter replies)
      {
         // The reply is the row's item id as a string.
         string itemContentValue = DialogManager.Instance[hDialog].GetDlgListCtrlItemId(itemName, row);
         BufferService._Write(replies, itemContentValue);
      }

      [MessageHandlerEx]
      private void GetDlgListCtrlCellId(UInt64 hDialog, String itemName, int row, int col, BinaryWriter replies)
      {
         // The reply is the id of the cell at the given row and column.
         string itemContentValue = DialogManager.Instance[hDialog].GetDlgListCtrlCellId(itemName, row, col);
         BufferService._Write(replies, itemContentValue);
      }

      [MessageHandlerEx]
      private void GetDlgListCtrlCellItemId(UInt64 hDialog, String itemName, int row, string defItemId, BinaryWriter replies)
      {
         // The reply is the id of the cell item in the row that matches the given definition id.
         string itemContentValue = DialogManager.Instance[hDialog].GetDlgListCtrlCellItemId(itemName, row, defItemId);
         BufferService._Write(replies, itemContentValue);
      }

      [MessageHandlerEx]
      private void EnableDlgListCtrlCell(UInt64 hDialog, String itemName, int row, int column, bool bEnable, BinaryWriter replies)
      {
         // Rows at or beyond Items.Count, and columns at or beyond the row's DataItems.Count, are
         // ignored.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         // EnhanceCrash defensive check for row initial validity
         if (row >= listControl.Items.Count)
            return;
         var listViewItem = listControl.Items[row] as UIMListViewItem;
         // EnhanceCrash defensive check for col initial validity
         if (column >= listViewItem.DataItems.Count)
            return;
         listViewItem.DataItems[column].IsEnabled = bEnable;
      }

      [MessageHandlerEx]
      private void ShowDlgListCtrlCell(UInt64 hDialog, String itemName, int row, int column, bool bVisible, BinaryWriter replies)
      {
         // Same index checks as EnableDlgListCtrlCell, then the row shows or hides that column's
         // cell.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         // EnhanceCrash defensive check for row initial validity
         if (row >= listControl.Items.Count)
            return;
         var listViewItem = listControl.Items[row] as UIMListViewItem;
         // EnhanceCrash defensive check for col initial validity
         if (column >= listViewItem.DataItems.Count)
            return;
         listViewItem.ShowItem(column, bVisible);
      }

      [MessageHandlerEx]
      private void SetDlgListCtrlColumnVisibility(UInt64 hDialog, String itemName, int column, bool visible, BinaryWriter replies)
      {
         // Non-list items are ignored. Otherwise the whole column's visibility is set.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         if (listControl == null)
            return;

         listControl.SetColumnVisibility(column, visible);
      }

      [MessageHandlerEx]
      private void GetDlgListCtrlColumnVisibility(UInt64 hDialog, String itemName, int column, BinaryWriter replies)
      {
         // For a list control, the reply is the column's visibility flag.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         if (listControl == null)
            return;

         BufferService._Write(replies, listControl.IsColumnVisible(column));
      }

      [MessageHandlerEx]
      private void RemoveDlgListCtrlGroup(UInt64 hDialog, String itemName, String groupName)
      {
         // Removes a named group from a grouped list control. Other item types are ignored.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
            return;

         listControl.RemoveGroup(groupName);
      }

      [MessageHandlerEx]
      private void DlgClearAllExpanders(UInt64 hDialog)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel == null) return;

         // ToList takes a snapshot before Clear, because Where is lazy and would otherwise
         // enumerate the collection after it was emptied. Only top-level expanders are removed,
         // and the remaining items keep their order.
         List<UIMItem> temp = panel.Items.Where(x => !(x is UIMExpander)).ToList();
         // keep the order
         panel.Items.Clear();
         foreach(UIMItem item in temp)
         {
             panel.Items.Add(item);
         }
      }

      [MessageHandlerEx]
      private void DlgAddExpander(UInt64 hDialog, String expanderName, String itemName, Boolean bHeadless, Boolean bExpanded, String tooltip)
      {
         var panel = DialogManager.Instance[hDialog];
         if(panel == null) return;

         // The new expander is appended after the existing top-level items. bHeadless switches it
         // to the headerless template; otherwise the default template is kept.
         var expander = new UIMExpander();
         expander.Id = itemName;
         expander.Text = expanderName;
         expander.Template = bHeadless ? UITemplate.ExpanderHeaderless : expander.Template;
         expander.IsExpanded = bExpanded;
         expander.ToolTip = tooltip;

         panel.Items.Add(expander);
      }

      [MessageHandlerEx]
      private void DlgItemCreateChild(UInt64 hDialog, String parentId, String itemClassName, String itemId, String itemLabel,
                                          String value, Boolean bReadonly, Boolean bShowColorDot, String tooltip,
                                          Boolean bInPreset, String presetKey)
      {
          // Supports exactly three class names, UIMEditor, UIMLabel and UIMCheckBox; any other
          // name creates nothing. An unknown parent does nothing either. Only check boxes get
          // default bindings.
          UIMComplexItem item = DialogManager.Instance[hDialog].Find(parentId) as UIMComplexItem;
          if (item == null)
          {
              return;
          }

          UIMItem retVal = null;
          if (itemClassName == "UIMEditor")
          {
              retVal = new UIMEditor()
              {
                 Id = itemId,
                 Text = itemLabel,
                 Value = value,
                 ReadOnly = bReadonly,
                  ShowColorDot = bShowColorDot,
                 ColorDotToolTip = tooltip
              };
              item.Items.Add(retVal);
          }
          else if (itemClassName == "UIMLabel")
          {
              retVal = new UIMLabel()
              {
                 Id = itemId,
                 Text = itemLabel,
                  ToolTip = tooltip,
                  Template = UITemplate.TextInGroup
              };
              item.Items.Add(retVal);
          }
          else if (itemClassName == "UIMCheckBox")
          {
              retVal = new UIMCheckBox()
              {
                 Id = itemId,
                 Text = itemLabel,
                  ToolTip = tooltip,
                  Template = UITemplate.CheckBoxInGroup
              };
              item.Items.Add(retVal);

              UIMItemBindingUtil.CreateDefaultBindings(retVal);
          }

          // For preset items, the persist key is presetKey, or itemId when presetKey is empty. The
          // definition is also appended to the panel's preset set so it is handled with the
          // panel's other definitions.
          if(null != retVal && bInPreset)
          {
             retVal.InPreset = true;
             var presetDef = retVal.CreatePresetDefinition();

             if (null != presetDef)
             {
                if (string.IsNullOrEmpty(presetKey) == false)
                {
                   presetDef.PersistKey = presetKey;
                }
                else
                {
                   presetDef.PersistKey = itemId;
                }
                Autodesk.UIModel.Preset.UIMPreset.SetDefinition(retVal, presetDef);

                // Get preset definitions from panel preset set and save to it, so that it can be applied.
                var aCmdPresetSet = AdPresetsManager.Instance.Presets.Find(DialogManager.Instance[hDialog].PresetFileName);

                // The definition list is created on demand for sets that have none yet.
                if (aCmdPresetSet.Definitions == null)
                   aCmdPresetSet.Definitions = new List<PresetDefinition>();

                aCmdPresetSet.Definitions.Add(presetDef);
             }          
          }
      }

      [MessageHandlerEx]
      private void _DlgItemCreateChildFromTemplate(UInt64 hDialog, String parentId, String itemId, String templateId, Boolean bCreatBindings)
      {
         // Creates a child of the parent item from a template id, creating bindings when
         // bCreatBindings is set.
         DialogManager.Instance[hDialog].AddChildItemFromTemplate(parentId, itemId, templateId, bCreatBindings);
      }

      [MessageHandlerEx]
      private void _DlgItemResetChildId(UInt64 hDialog, String parentId, Int32 index, String itemId, Boolean bResetBindings)
      {
         // Renames the child at the given index, resetting its bindings when bResetBindings is
         // set.
         DialogManager.Instance[hDialog].ResetChildItemId(parentId, index, itemId, bResetBindings);
      }

      [MessageHandlerEx]
      private void _DlgItemRemoveChild(UInt64 hDialog, String parentId, String itemId)
      {
         // Removes a child item by id from its parent.
         DialogManager.Instance[hDialog].RemoveChildItem(parentId, itemId);
      }

      [MessageHandlerEx]
      private void DlgItemAddContextMenu(UInt64 hDialog, String parentId, String menuGroupId)
      {
         // The menu group id is resolved to a menu through a new InvResourceRetriever with no
         // target type or culture. A missing panel, item or menu is silently ignored.
         var panel = DialogManager.Instance[hDialog];
         if (panel == null) return;

         var item = DialogManager.Instance[hDialog].Find(parentId);
         if (item == null) return;

         // Convert the id to UIMItem type
         var resourceRetriever = new InvResourceRetriever();
         var contextMenu = resourceRetriever.Convert(menuGroupId, null, panel, null) as UIMContextMenu;
         if (contextMenu == null) return;

         item.ContextMenu = contextMenu;
      }

      [MessageHandlerEx]
      private void DlgExpanderClearItems(UInt64 hDialog, String groupName)
      {
         // Removes every child of the named expander. Non-expander items are ignored.
         var group = DialogManager.Instance[hDialog].Find(groupName) as UIMExpander;
         if (group == null)
            return;

         group.Items.Clear();
      }

      [MessageHandlerEx]
      private void DlgListCtrlSetExpanded(UInt64 hDialog, String itemName, String groupName, Boolean Value)
      {
         // Sets IsExpanded on the first group whose Id matches, then stops. An unknown list or
         // group is ignored.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            return;
         }

         foreach (var item in listControl.GroupItems)
         {
            if (item.Id == groupName)
            {
               item.IsExpanded = Value;
               return;
            }
         }
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetExpanded(UInt64 hDialog, String itemName, String groupName, BinaryWriter replies)
      {
         // Replies false unless a group with that Id is found, in which case its IsExpanded value
         // is sent.
         var value = false;

         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            replies.Write(value);
            return;
         }
         
         foreach (var item in listControl.GroupItems)
         {
            if (item.Id == groupName)
            {
               value = item.IsExpanded;
               break;
            }
         }

         replies.Write(value);
      }
      #endregion

      #region Dialog - List View Extension

      [MessageHandlerEx]
      private void DlgListCtrlSetCustomSorting(UInt64 hDialog, String itemName, int column, bool bCustomSorting, BinaryWriter replies)
      {
         // Switches custom sorting on or off for one column of a list control.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         if (listControl == null)
         {
            return;
         }

         listControl.SetCustomSorting(column, bCustomSorting);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetGroups(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is the ids of all groups in their current order, or an empty list when the
         // item is not a grouped list.
         List<string> groupIdList = new List<string>();
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            BufferService._Write(replies, groupIdList);
            return ;
         }

         foreach (var group in listControl.GroupItems)
         {
            groupIdList.Add(group.Id);
         }

         BufferService._Write(replies, groupIdList);
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetSelectedGroup(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // Replies with the selected group's id, or an empty string when there is no grouped list
         // or no selection.
         String groupId = String.Empty;

         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            BufferService._Write(replies, groupId);
            return;
         }

         var group = listControl.SelectedGroupItem;
         if (group != null)
         {
            groupId = group.Id;
         }

         BufferService._Write(replies, groupId);
      }

      [MessageHandlerEx]
      private void DlgListCtrlSetGroupUserData(UInt64 hDialog, String itemName, String groupName, UInt64 userData, BinaryWriter replies)
      {
         // Stores the 64-bit value on the first group whose Id matches. An unknown list or group
         // is ignored.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
            return;
         
         var group = listControl.GroupItems.Find(g => g.Id == groupName);
         if (group == null)
            return;
         group.UserData = userData;
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetGroupUserData(UInt64 hDialog, String itemName, String groupName, BinaryWriter replies)
      {
         // Replies 0 for an unknown list or group, otherwise the group's stored value.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMGroupListView;
         if (listControl == null)
         {
            BufferService._Write(replies, (UInt64)0);
            return;
         }

         var group = listControl.GroupItems.Find(g => g.Id == groupName);
         if (group == null)
         {
            BufferService._Write(replies, (UInt64)0);
            return;
         }
         BufferService._Write(replies, group.UserData);
      }

      private void _RegisterDlgListCtrlEnableSorting()
      {
         RegisterHandler("DlgListCtrlEnableSorting", DlgListCtrlEnableSorting);
      }

      /// <summary>
      /// Wire order is handle, list name, a uint count, then that many pairs of int column and
      /// ascending flag. The pairs are kept in the order received and the whole payload is read
      /// before the list is looked up.
      /// </summary>
      private void DlgListCtrlEnableSorting(string messageName, BinaryReader inputs, BinaryWriter replies)
      {
         var hDialog = inputs.ReadUInt64();
         string listControlName = BufferService._ReadString(inputs);
         uint count = inputs.ReadUInt32();

         List<UIMListViewColumnDefinition.SortDesc> sortDescs = new List<UIMListViewColumnDefinition.SortDesc>();
         for (uint i = 0; i < count; i++)
         {
            int column = inputs.ReadInt32();
            bool bAscending = inputs.ReadBoolean();
            sortDescs.Add(new UIMListViewColumnDefinition.SortDesc(column, bAscending ? UIMListViewColumnDefinition.SortDesc.EOrder.Ascending : UIMListViewColumnDefinition.SortDesc.EOrder.Descending));
         }
         
         var listControl = DialogManager.Instance[hDialog].Find(listControlName) as UIMListView;
         if (listControl == null)
         {
            return;
         }

         listControl.EnableSorting(sortDescs);
      }

      [MessageHandlerEx]
      private void DlgListCtrlClearSorting(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         if (listControl == null)
         {
            return;
         }

         // Removes all sorting from the list control.
         listControl.ClearSorting();
      }

      [MessageHandlerEx]
      private void DlgListCtrlIsSorting(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         if (listControl == null)
         {
            return;
         }

         // The reply is the number of active sort entries, then for each one its column and
         // whether it is ascending.
         replies.Write(listControl.ColumnDefinition.CurrentSortDescs.Count);
         foreach (var desc in listControl.ColumnDefinition.CurrentSortDescs)
         {
            replies.Write(desc.Column);
            replies.Write(desc.Order == UIMListViewColumnDefinition.SortDesc.EOrder.Ascending);
         }
      }

      [MessageHandlerEx]
      private void DlgListCtrlGetCurrentView(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply lists, in view order after sorting and filtering, each row's index in the
         // underlying Items. For example, items A, B, C shown sorted as C, B, A give 2, 1, 0.
         // Entries that are not list view items are skipped.
         var listControl = DialogManager.Instance[hDialog].Find(itemName) as UIMListView;
         List<int> indexList = new List<int>();
         if (listControl != null)
         {
             foreach(var obj in listControl.ListCollectionView)
             {
                 var item = obj as UIMListViewItem;
                 if(item != null)
                 {
                     var index = listControl.Items.IndexOf(item);
                     indexList.Add(index);
                 }
             }
         }

         BufferService._Write(replies, indexList);
      }
      #endregion

      #region Dialog - Expander Extension

      [MessageHandlerEx]
      private void OpenDlgExpander(UInt64 hDialog, String itemName, bool bOpen)
      {
         // Opens or closes the named expander.
         DialogManager.Instance[hDialog].OpenExpander(itemName, bOpen);
      }

      [MessageHandlerEx]
      private void IsDlgExpanderOpened(UInt64 hDialog, String itemName, BinaryWriter replies)
      {
         // The reply is whether the named expander is open.
         replies.Write(DialogManager.Instance[hDialog].IsExpanderOpened(itemName));
      }

      #endregion

      #region Command

      [MessageHandlerEx]
      private void GetCommandControlState(UInt64 hDialog, int cmdCtrlEnum, BinaryWriter replies)
      {
         // The host's int is cast to the control enum, and the resulting state enum goes back as
         // an int.
         UIMCommandControlStateEnum state = DialogManager.Instance[hDialog].GetCommandControlState((UIMCommandControlEnum)cmdCtrlEnum);
         replies.Write((int)state);
      }

      [MessageHandlerEx]
      private void CommandControl_EmulateClick(UInt64 hDialog, int cmdCtrlEnum)
      {
         // Emulates a click on the command control chosen by the host's int.
         DialogManager.Instance[hDialog].CommandControl_EmulateClick((UIMCommandControlEnum)cmdCtrlEnum);
      }

      #endregion

      #region Preset Control
      [MessageHandlerEx]
      private void SceneDocClosed(UInt64 hDoc)
      {
         // Drops the document session presets kept for the closed document, the same document id
         // CreateDialog passed to InitDocSessionPresets.
         UIModel_Extensions.CleanUpDocSessionPresets(hDoc);
      }

      [MessageHandlerEx]
      private void PresetControlIsKeydownHandled(UInt64 hDialog, BinaryWriter replies)
      {
         var panel = DialogManager.Instance[hDialog];
         // Used between Begin and End monitoring on standalone preset controls only. Replies false
         // unless the monitor has recorded a result.
         if ( panel?.UI == null               ||
             (panel.UI is UIMPresetUserControl == false) ||
              UIKeyboardEventMonitor.Current.KeyboardEventHandled.HasValue == false)
         {
            replies.Write(false);
            return;
         }

         replies.Write(UIKeyboardEventMonitor.Current.KeyboardEventHandled.Value);
      }

      [MessageHandlerEx]
      private void PresetControlBeginMonitoringKeydownHandled(UInt64 hDialog)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel?.UI == null ||
             (panel.UI is UIMPresetUserControl) == false)
         {
            return;
         }

         // Starts watching KeyDown events for preset controls. Other UI types are ignored.
         UIKeyboardEventMonitor.Current.BeginMonitoringKeyboardEvent(UIMPresetUserControl.KeyDownEvent);
      }

      [MessageHandlerEx]
      private void PresetControlEndMonitoringKeydownHandled(UInt64 hDialog)
      {
         var panel = DialogManager.Instance[hDialog];
         if (panel?.UI == null ||
             (panel.UI is UIMPresetUserControl) == false)
         {
            return;
         }

         // Stops the keyboard monitoring started by the Begin message. Other UI types are ignored.
         UIKeyboardEventMonitor.Current.EndMonitoringKeyboardEvent();
      }
      #endregion

      #region Helpers

      private System.Windows.Controls.Control GetPropertyPanel(UInt64 hUI)
      {
         // A 0 handle or a window that is not a WPF host gives null; otherwise the window's root
         // visual as a Control.
         if (hUI != 0)
         {
            System.Windows.Interop.HwndSource hwnd = HwndSource.FromHwnd(new IntPtr((Int64)hUI));
            if (hwnd != null)
               return hwnd.RootVisual as System.Windows.Controls.Control;
         }
         return null;
      }

      private HwndSource CreateStandAlonePresetControlForLegacyDialog(UIMCmdPanel panel)
      {
         // Replaces the panel's UI with a standalone preset control bound to panel.Preset. It uses
         // the ConsoleShaded theme and the shared font bindings, and is hosted in a new window.
         // _DestroyDialog later detaches the focus handler and data context set here. Math.Round
         // rounds halves to even, so an ActualHeight of 36.5 becomes 36 and 37.5 becomes 38.
         var uiMPresetUserControl = new UIMPresetUserControl();
         uiMPresetUserControl.Resources.MergedDictionaries.Add(
                                          new ResourceDictionary()
                                          { Source = UIMThemeManager.GetThemeFileUri(UIModelColorThemeType.ConsoleShaded) });

         uiMPresetUserControl.Uid = panel.Id;
         uiMPresetUserControl.DataContext = panel.Preset;
         uiMPresetUserControl.Visibility = Visibility.Visible;
         uiMPresetUserControl.GotKeyboardFocus += PresetControl_GotKeyboardFocus;

         panel.UI = uiMPresetUserControl;

         _SetupCmdPanelFont(uiMPresetUserControl);

         var source = InterOper.CreateHostWindow(panel.DialogName);
         source.RootVisual = new ThemeSupport(UIMThemeManager.Instance[UIModelColorThemeType.ConsoleShaded], uiMPresetUserControl);
         source.SizeToContent = SizeToContent.WidthAndHeight;
         // Sometimes this pre-determined height (when previously initialized widget causes the rounding issue in hittest in HWND, so we argument the content margin with 
         // rounded off height. It seems ad hoc statements but willl not cause trouble on the scenario where no rounding issue when autoResize is off.
         uiMPresetUserControl.Height = Math.Round(uiMPresetUserControl.ActualHeight);
         return source;
      }

      private void PresetControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         // Acts only when there was no previously focused element, moving focus to the first
         // element inside the control.
         var preset = sender as UIMPresetUserControl;
         if (preset == null)
            return;
         if (e.OldFocus != null)
            return;
         //prevent from Preset Control be the keyboard trap when the focus moves backward.
         preset.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
      }

      #endregion

      #region Outgoing messages

      public void ButtonClicked(UInt64 hDialog, string itemName)
      {
         // Outgoing calls send a named message with arguments in array order. Callers that need an
         // answer read it from the returned reader in the host's field order.
         _SendMessage("ButtonClicked", new object[] { hDialog, itemName });
      }

      public void EditChanged(UInt64 hDialog, string itemName, string newText)
      {
         // Reports the item's new text to the host.
         _SendMessage("EditChanged", new object[] { hDialog, itemName, newText });
      }

      public void DrivenValueChanged(UInt64 hDialog, string itemName, string newText)
      {
         // Sent as an ExecuteCommand with command id RVECChangeDrivenDimension, nParam 1 and the
         // new text.
         ExecuteCommand(hDialog, itemName, "RVECChangeDrivenDimension", 1, newText);
      }

      public void SelectionChanged(UInt64 hDialog, string itemName, int nSel)
      {
         // Reports the new selection index of the item to the host.
         _SendMessage("SelectionChanged", new object[] { hDialog, itemName, nSel });
      }

      public void SelectionCleared(UInt64 hDialog, string itemName)
      {
         // Sent as an ExecuteCommand with ClearSelections and no parameters.
         ExecuteCommand(hDialog, itemName, "ClearSelections", 0, "");
      }

      public void SelectButtonActivateFilter(UInt64 hDialog, string itemName, string filter)
      {
         // Sent as an ExecuteCommand with ActivateFilter and the filter key as the string
         // parameter.
         ExecuteCommand(hDialog, itemName, "ActivateFilter", 0, filter);
      }

      public void SelectButtonGetColor(UInt64 hDialog, UIMSelectButton selectButton, UIMNotifyEventOutput<UInt32> selectColor)
      {
         if (selectButton == null || selectColor == null)
            return;

         // The output must be the parameterised subtype, or the cast throws InvalidCastException.
         // Its Parameter goes out, and the uint reply fills Value.
         var colorOutput = (UIMNotifyEventParameterOutput<UInt32, string>)selectColor;
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, selectButton.Id, "SelectButtonGetColor", 1, colorOutput.Parameter });
         colorOutput.Value = reader.ReadUInt32();
      }

      public void ContextMenu(UInt64 hDialog, string itemName)
      {
         // Tells the host a context menu was requested on the item.
         _SendMessage("ContextMenu", new object[] { hDialog, itemName });
      }

      public void ContextMenuItemClick(UInt64 hDialog, string itemName, string menuItemId, string menuItemProperties)
      {
         // Null item names and properties are replaced by empty strings before sending.
         _SendMessage("ContextMenuItemClick", new object[] { hDialog, itemName ?? "", menuItemId, menuItemProperties ?? "" });
      }

      public void ContextMenuOpenClose(UInt64 hDialog, string itemName, bool bIsOpen)
      {
         // Reports the menu opening or closing, with a null item name sent as an empty string.
         _SendMessage("ContextMenuOpenClose", new object[] { hDialog, itemName ?? "", bIsOpen });
      }

      public void ContextMenuItemClickEx(UInt64 hNativeHandle, string menuItemId)
      {
         // Same report for menus shown through ShowContextMenuEx, keyed by the native anchor
         // handle instead of a dialog.
         _SendMessage("ContextMenuItemClickEx", new object[] { hNativeHandle, menuItemId });
      }

      public void ContextMenuOpenCloseEx(UInt64 hNativeHandle, bool bIsOpen)
      {
         // Reports open or close for menus anchored to a native handle.
         _SendMessage("ContextMenuOpenCloseEx", new object[] { hNativeHandle, bIsOpen });
      }

      public void GotFocus(UInt64 hDialog, string itemName)
      {
         // Reports that the item received focus.
         _SendMessage("GotFocus", new object[] { hDialog, itemName });
      }

      public void IsActiveChanged(UInt64 hDialog, string itemName, bool bIsActive)
      {
         // Reports the item's new active state.
         _SendMessage("IsActiveChanged", new object[] { hDialog, itemName, bIsActive });
      }

      public void RVECRequestParameters(UInt64 hDialog, UIMRvec rvec)
      {
         if (rvec == null)
            return;

         // The reply is read as an array of strings that replaces the control's Parameters list.
         ICollection<object> parameters = BufferService._ReadArray(ExecuteCommand(hDialog, rvec.Id, "RVECParameters", 0, ""), typeof(string));
         rvec.Parameters = parameters.Select(x => (string)x).ToList();
      }

      public void RVECRequestFullValue(UInt64 hDialog, UIMRvec rvec, UIMNotifyEventOutput<string> fullValue)
      {
         if (rvec == null || fullValue == null)
            return;

         // The reply is a single string stored in the output's Value.
         BinaryReader reader = ExecuteCommand(hDialog, rvec.Id, "RVECFullValue", 0, "");
         fullValue.Value = BufferService._ReadString(reader);
      }

      public void RVECRequestToleranceValue(UInt64 hDialog, UIMRvec rvec)
      {
         if (rvec == null)
            return;

         // The reply is read as an array of strings that replaces ToleranceValues.
         ICollection<object> toleranceValues = BufferService._ReadArray(ExecuteCommand(hDialog, rvec.Id, "RVECToleranceValue", 0, ""), typeof(string));
         rvec.ToleranceValues = toleranceValues.Select(x => (string)x).ToList();
      }

      public void LoadRVECToleranceValue(UInt64 hDialog, UIMRvec rvec)
      {
         if (rvec == null)
            return;

         // Values are joined with a trailing semicolon after each one, and nParam carries the
         // count. For example, "0.1" and "-0.1" are sent as "0.1;-0.1;" with 2.
         string toleranceValues = "";
         foreach (string toleranceValue in rvec.ToleranceValues)
         {
            toleranceValues += toleranceValue;
            toleranceValues += ";";
         }

         ExecuteCommand(hDialog, rvec.Id, "LoadRVECToleranceValue", rvec.ToleranceValues.Count, toleranceValues);
      }

      public void IsRVECValueToleranced(UInt64 hDialog, UIMRvec rvec, UIMNotifyEventOutput<bool> fullValue)
      {
         if (rvec == null || fullValue == null)
            return;

         // Same ExecuteCommand message built directly. The reply is one boolean.
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, rvec.Id, "IsRVECValueToleranced", 0, string.Empty });
         fullValue.Value = reader.ReadBoolean();
      }

      public void SetRVECIsToleranced(UInt64 hDialog, UIMRvec rvec, bool toleranced)
      {
         if (rvec == null)
            return;

         // The flag travels as bool.ToString(), that is "True" or "False".
         ExecuteCommand(hDialog, rvec.Id, "SetIsRVECValueToleranced", 1, toleranced.ToString());
      }

      public void SetRvecNotDriven(UInt64 hDialog, UIMRvec rvec)
      {
         if (rvec == null)
            return;

         // Sends RvecNotDriven through ExecuteCommand without reading a reply.
         _SendMessage("ExecuteCommand", new object[] { hDialog, rvec.Id, "RvecNotDriven", 0, string.Empty });
      }

      public void RvecGetFormattedText(UInt64 hDialog, UIMRvec rvec, UIMNotifyEventOutput<string> formattedText)
      {
         if (rvec == null || formattedText == null)
            return;

         // As with SelectButtonGetColor, the output must be the parameterised subtype. Its
         // Parameter is sent and the string reply fills Value.
         var textOutput = (UIMNotifyEventParameterOutput<string, string>)formattedText;
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, rvec.Id, "RvecGetFormattedText", 1, textOutput.Parameter });
         textOutput.Value = BufferService._ReadString(reader);
      }

      public void RvecGetEvaluatedResult(UInt64 hDialog, UIMRvec rvec, UIMNotifyEventOutput<double?> evaluatedResult)
      {
         // The reply is a presence flag, then a double only when the flag is true. When it is
         // false, Value becomes null.
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, rvec.Id, "RvecGetEvaluatedResult", 0, string.Empty });
         if (reader.ReadBoolean())
         {
            evaluatedResult.Value = reader.ReadDouble();
            return;
         }

         evaluatedResult.Value = null;
      }

      public void GetHUDPosition(UInt64 hDialog, UIMRvec rvec)
      {
         if (rvec == null)
            return;

         // The reply is top then left. Each is truncated toward zero to int, so 120.7 becomes 120,
         // and converted from device pixels to WPF units before being passed as top, left.
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, rvec.Id, "GetHUDPosition", 0, string.Empty });
         double top = reader.ReadDouble();
         double left = reader.ReadDouble();
         Point position = InterOper.GDIPointToWPFPoint((int)left, (int)top);
         HUDController.Instance.SetHUDPosition(position.Y, position.X);
      }

      public void HUDActiveIndication(UInt64 hDialog, string properties)
      {
         if (properties == null)
            return;

         // Nothing is sent when properties is null.
         _SendMessage("HUDActiveIndication", new object[] { hDialog, properties });
      }

      /// <summary>
      /// Generic command channel used by most range vector and select button calls. The caller
      /// reads any reply from the returned reader.
      /// </summary>
      public BinaryReader ExecuteCommand(UInt64 hDialog, string itemName, string cmdId, int nParam, string strParam)
      {
         return _SendMessage("ExecuteCommand", new object[] { hDialog, itemName, cmdId, nParam, strParam });
      }

      public void BeginApplyingPreset(UInt64 hDialog, string presetId, string presetName)
      {
         // Tells the host a preset is about to be applied, by id and name.
         _SendMessage("BeginApplyingPreset", new object[] { hDialog, presetId, presetName });
      }

      public void EndApplyingPreset(UInt64 hDialog)
      {
         // Closes the BeginApplyingPreset pair.
         _SendMessage("EndApplyingPreset", new object[] { hDialog });
      }

      public void ActivateContext(UInt64 hDialog, string activatorId, out bool activationRet)
      {
         // The host's boolean reply is passed back through activationRet.
         BinaryReader reader = _SendMessage("ActivateContext", new object[] { hDialog, activatorId });
         activationRet = reader.ReadBoolean();
      }

      public void PreviewContextNameChange(UInt64 hDialog, string activatorId, UIMNotifyEventOutput<string> name)
      {
         // Sends the proposed name and overwrites it with the host's string reply. A null output
         // sends nothing.
         if (name == null)
            return;

         BinaryReader reader = _SendMessage("PreviewContextNameChange", new object[] { hDialog, activatorId, name.Value });
         name.Value = BufferService._ReadString(reader);
      }

      public void MouseLeftButtonDown(UInt64 hDialog, string itemName)
      {
         // Reports a left mouse button press on the item.
         _SendMessage("MouseLeftButtonDown", new object[] { hDialog, itemName });
      }

      public void PanelAutoResize(UInt64 hDialog)
      {
         // Sent under the message name SizeChanged, carrying only the dialog handle.
         _SendMessage("SizeChanged", new object[] { hDialog });
      }

      public void BeginPresetNameEditing(UInt64 hDialog)
      {
         // Silent when the dialog, its panel or its preset set is missing. isAdding tells the host
         // whether the name being edited belongs to a preset being added.
         DialogMapItem dialog = DialogManager.Instance.Find(hDialog);
         if (dialog == null)
            return;

         UIMCmdPanel panel = dialog.Panel;
         if (panel == null)
            return;

         var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);
         if (presetSet == null)
            return;

         bool isAdding = presetSet.OperationState == AdCmdPresetSet.EOperationState.Adding;
         _SendMessage("BeginPresetNameEditing", new object[] { hDialog, isAdding });
      }

      public void BeginPresetSaving(UInt64 hDialog)
      {
         // Tells the host preset saving has started.
         _SendMessage("BeginPresetSaving", new object[] { hDialog });
      }

      public void EndPresetSaving(UInt64 hDialog)
      {
         // Closes the BeginPresetSaving pair.
         _SendMessage("EndPresetSaving", new object[] { hDialog });
      }

      public void EndPresetNameEditing(UInt64 hDialog)
      {
         // Closes the BeginPresetNameEditing pair.
         _SendMessage("EndPresetNameEditing", new object[] { hDialog });
      }

      public void HandleOversizedHeight(UInt64 hDialog)
      {
         // Asks the host to handle a panel whose height is too large.
         _SendMessage("HandleOversizedHeight", new object[] { hDialog });
      }

      public void UpdatePanelHighlight(UInt64 hDialog)
      {
         // Asks the host to update the panel's highlighting.
         _SendMessage("UpdatePanelHighlight", new object[] { hDialog });
      }

      public void EnterKeyDown(UInt64 hDialog, string itemName)
      {
         // Reports Enter pressed on the item.
         _SendMessage("EnterKeyDown", new object[] { hDialog, itemName });
      }

      public void ItemStateChanged(UInt64 hDialog, string itemName)
      {
         // Reports that the item's state changed.
         _SendMessage("ItemStateChanged", new object[] { hDialog, itemName });
      }

      public void ItemPreDelete(UInt64 hDialog, string itemName)
      {
         // Reports that the item is about to be deleted.
         _SendMessage("ItemPreDelete", new object[] { hDialog, itemName });
      }

      public void ItemUpdateUI(UInt64 hDialog, string itemName)
      {
         // Asks the host to update the item's UI.
         _SendMessage("ItemUpdateUI", new object[] { hDialog, itemName });
      }

      public void ToolbarShown(UInt64 hToolbar)
      {
         // Reports a toolbar shown, keyed by the toolbar handle.
         _SendMessage("ToolbarShown", new object[] { hToolbar });
      }

      public void ToolbarHidden(UInt64 hToolbar)
      {
         // Reports a toolbar hidden, keyed by the toolbar handle.
         _SendMessage("ToolbarHidden", new object[] { hToolbar });
      }

      public void ToolbarDrag(UInt64 hToolbar, int message)
      {
         // Forwards a toolbar drag with the message code from the caller.
         _SendMessage("ToolbarDrag", new object[] { hToolbar, message });
      }

      public void PreCommitByEnter(UInt64 hDialog)
      {
         // Tells the host Enter is about to commit the dialog.
         _SendMessage("PreCommitByEnter", new object[] { hDialog });
      }

      public void PreCancelByESC(UInt64 hDialog)
      {
         // Tells the host Escape is about to cancel the dialog.
         _SendMessage("PreCancelByESC", new object[] { hDialog });
      }

      public void EditingFinished(UInt64 hDialog, string itemId, string currentValue, UIMNotifyEventOutput<string> validatedName)
      {
         // The reply is the validated name. When the host writes nothing, the EndOfStreamException
         // is caught and Value becomes null.
         BinaryReader reader = _SendMessage("ExecuteCommand", new object[] { hDialog, itemId, "EditorEditingFinished", 1, currentValue });
         try
         {
            validatedName.Value = BufferService._ReadString(reader);
         }
         catch (EndOfStreamException)
         {
            validatedName.Value = null;
         }
      }

      public void ValidatePresets(UInt64 hDialog, UIMCmdPanel uiPanel, UIMNotifyEventOutput<List<UIMValidationOutputArg>> presetsValidationReport)
      {
         // Makes one host round-trip per preset, in set order. The report list is created on first
         // use and each result appended. When no report output is given the replies are not read.
         // A missing preset set sends nothing.
         var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
         if (presetSet == null)
            return;

         foreach (AdCmdPreset preset in presetSet.Items)
         {
            Dictionary<string, string> presetValues = presetSet.GetPresetForValidation(preset);
            BinaryReader reader = _SendMessage("ValidatePreset", new object[] { hDialog, preset.Name, preset.PresetId, presetValues });
            if (presetsValidationReport != null)
            {
               bool isValid = reader.ReadBoolean();
               string message = BufferService._ReadString(reader);
               if (presetsValidationReport.Value == null)
                  presetsValidationReport.Value = new List<UIMValidationOutputArg>();

               presetsValidationReport.Value.Add(new UIMValidationOutputArg(preset.Name, preset.PresetId, isValid, message));
            }
         }
      }

      public void SuggestPresetName(UInt64 hDialog, UIMCmdPanel uiPanel, UIMNotifyEventOutput<string> presetName)
      {
         var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
         if (presetSet == null)
            return;

         string defaultName = presetSet.PresetDefaultName;
         // Sends the set's default name. The suggested name is read only when an output is given.
         BinaryReader reader = _SendMessage("SuggestPresetName", new object[] { hDialog, defaultName });
         if (presetName != null)
         {
            presetName.Value = BufferService._ReadString(reader);
         }
      }

      public void ValidateCurrentPreset(UInt64 hDialog, UIMCmdPanel uiPanel, UIMNotifyEventOutput<UIMValidationOutputArg> presetsValidationReport)
      {
         var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
         if (presetSet == null)
            return;

         // Validates only the selected preset. The reply is a boolean and a message, read only
         // when a report output is given.
         AdCmdPreset preset = presetSet[presetSet.SelectedPresetIndex];
         if (preset == null)
            return;

         Dictionary<string, string> presetValues = presetSet.GetPresetForValidation(preset);
         BinaryReader reader = _SendMessage("ValidatePreset", new object[] { hDialog, preset.Name, preset.PresetId, presetValues });
         if (presetsValidationReport != null)
         {
            presetsValidationReport.Value = new UIMValidationOutputArg(preset.Name, preset.PresetId, reader.ReadBoolean(), BufferService._ReadString(reader));
         }
      }

      public void ItemProperties(UInt64 hDialog, string itemName, string properties)
      {
         // Sent under the message name ItemPropertiesChanged.
         _SendMessage("ItemPropertiesChanged", new object[] { hDialog, itemName, properties });
      }

      public void SearchCompleted(UInt64 hDialog)
      {
         // Tells the host the panel search has completed.
         _SendMessage("SearchCompleted", new object[] { hDialog });
      }

      public List<IPersistDepot> CreateDynamicItems(UInt64 hDialog, UIMCmdPanel uiPanel)
      {
         // The reply is a uint count, then per preset its name, id, ADP name, a uint value count
         // and that many key/value string pairs. The result is null when the count is 0 or no
         // preset set exists; in that case the rest of the reply is left unread.
         BinaryReader reader = _SendMessage("CreateDynamicItems", new object[] { hDialog });
         UInt32 presetCount = reader.ReadUInt32();
         if (presetCount == 0)
            return null;

         var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
         if (presetSet == null)
            return null;

         List<IPersistDepot> depots = new List<IPersistDepot>();
         for (UInt32 i = 0; i < presetCount; i++)
         {
            string name = BufferService._ReadString(reader);
            string id = BufferService._ReadString(reader);
            string adpName = BufferService._ReadString(reader);
            // One timestamp, formatted with the current culture, is used for both the MRU and MRM
            // times.
            string now = DateTime.Now.ToString();

            var depot = new ValidationPersistDepot("Preset");
            depot.SetProperty("Name", name);
            depot.SetProperty("ID", id);
            depot.SetProperty("MruTime", now);
            depot.SetProperty("MrmTime", now);
            depot.SetProperty("ADPName", adpName);

            // Each key becomes a child depot holding its value in a Value property.
            UInt32 valueCount = reader.ReadUInt32();
            for (UInt32 j = 0; j < valueCount; j++)
            {
               string key = BufferService._ReadString(reader);
               string value = BufferService._ReadString(reader);
               ((ValidationPersistDepot)depot.CreateChild(key)).SetProperty("Value", value);
            }

            depots.Add(depot);
         }

         return depots;
      }

      #endregion
   }
}
