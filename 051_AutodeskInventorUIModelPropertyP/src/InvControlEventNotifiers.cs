/*
 * Routes UI-model notification events from property-panel controls to InvDialogCommTerm.Current,
 * passing the dialog Handle with most calls. Each of the two notifier delegates, MFCDialog and
 * NewNGx, runs CommonHandler first and then list-view handlers, stopping as soon as one sets
 * e.Handled; each then has its own switch for button, edit and list codes. A handler signals "not
 * mine" by setting Handled to false, so the order of the chain decides which handler answers a
 * code that two of them know. A static dictionary keeps the enabled flag for each notifier, which
 * ControlNotificationBlocker toggles. In NewNGx the bEnabled argument decides whether an unhandled
 * event falls back to reporting the item's bindings as a property change.
 */
using Autodesk.UIModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.UIModel.UIMBinding;
using Autodesk.UIModel.Preset;
using System.Globalization;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    internal static partial class InvControlEventNotifiers
    {
        /// <summary>
        /// Enabled flags keyed by notifier delegate, written by Enable and read by IsEnabled, in
        /// one static dictionary shared by every panel. Delegate keys compare by method and target,
        /// so two delegate instances over the same method share one entry.
        /// </summary>
        internal static Dictionary<Action<ulong, object, UIMNotifyEventArgs, bool>, bool> _notifierState = new Dictionary<Action<ulong, object, UIMNotifyEventArgs, bool>, bool>();

        /// <summary>
        /// Codes passed to ToolbarDrag by the three toolbar docking cases below; nothing else here
        /// uses them.
        /// </summary>
        const int DockTop = 561;
        const int DockBottom = 3;
        const int DockFloating = 562;

        /// <summary>
        /// Overwrites the flag rather than counting calls, so one Enable(true) undoes any number of
        /// earlier Enable(false) calls for the same notifier.
        /// </summary>
        internal static void Enable(this Action<ulong, object, UIMNotifyEventArgs, bool> notifier, bool bEnabled)
        {
            _notifierState[notifier] = bEnabled;
        }

        /// <summary>
        /// A notifier never passed to Enable counts as enabled. TryGetValue overwrites the initial
        /// true either way, so the final return covers only the missing-key case.
        /// </summary>
        internal static bool IsEnabled(this Action<ulong, object, UIMNotifyEventArgs, bool> notifier)
        {
            bool bEnabled = true;
            if (_notifierState.TryGetValue(notifier, out bEnabled))
                return bEnabled;
            return true;
        }

        // All notifier share a common handler
        static void CommonHandler(ulong Handle, object sender, UIMNotifyEventArgs e)
        {
            // Handles the codes shared by both notifier flavours. Every matched case breaks to the
            // final e.Handled = true; an unknown code sets Handled to false and returns, which
            // tells MFCDialog and NewNGx to try their next handler.
            try
            {
                switch (e.Code)
                {
                    // Forwarded only when the target is a select button with an active filter;
                    // otherwise nothing is sent, but the event is still marked handled at the
                    // common exit.
                    case EUIMNotifyCode.ActiveFilterChanged:
                        {
                            var sbtn = e.TargetItem as UIMSelectButton;
                            if (sbtn != null && sbtn.ActiveFilter != null)
                            {
                                InvDialogCommTerm.Current.SelectButtonActivateFilter(Handle, e.TargetItem.Id, sbtn.ActiveFilter.Id);
                            }
                        }
                        break;

                    case EUIMNotifyCode.GetColor:
                        // The colour comes back through e.Output, cast with as to a uint output
                        // slot; an output of another type reaches the call as null.
                        InvDialogCommTerm.Current.SelectButtonGetColor(Handle, e.TargetItem as UIMSelectButton, e.Output as UIMNotifyEventOutput<uint>);
                        e.Handled = true;
                        break;

                    case EUIMNotifyCode.PopupMenuRequested:
                        InvDialogCommTerm.Current.ContextMenu(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.GotFocus:
                        InvDialogCommTerm.Current.GotFocus(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.RequestParameters:
                        InvDialogCommTerm.Current.RVECRequestParameters(Handle, e.TargetItem as UIMRvec);
                        break;

                    case EUIMNotifyCode.RequestFullValue:
                        // This case and the tolerance queries below return answers through
                        // e.Output, a string for the full value and a bool for IsValueToleranced.
                        InvDialogCommTerm.Current.RVECRequestFullValue(Handle, e.TargetItem as UIMRvec, e.Output as UIMNotifyEventOutput<string>);
                        break;

                    case EUIMNotifyCode.RequestToleranceValue:
                        InvDialogCommTerm.Current.RVECRequestToleranceValue(Handle, e.TargetItem as UIMRvec);
                        break;

                    case EUIMNotifyCode.LoadToleranceValue:
                        InvDialogCommTerm.Current.LoadRVECToleranceValue(Handle, e.TargetItem as UIMRvec);
                        break;

                    case EUIMNotifyCode.IsValueToleranced:
                        InvDialogCommTerm.Current.IsRVECValueToleranced(Handle, e.TargetItem as UIMRvec, e.Output as UIMNotifyEventOutput<bool>);
                        break;

                    case EUIMNotifyCode.SetToleranced:
                        // Sends the Rvec's own current Toleranced flag; a target that is not an
                        // Rvec sends nothing.
                        UIMRvec rvec = e.TargetItem as UIMRvec;
                        if (rvec != null)
                            InvDialogCommTerm.Current.SetRVECIsToleranced(Handle, rvec, rvec.Toleranced);
                        break;

                    case EUIMNotifyCode.RvecNotDriven:
                        InvDialogCommTerm.Current.SetRvecNotDriven(Handle, e.TargetItem as UIMRvec);
                        break;

                    case EUIMNotifyCode.RvecGetFormattedText:
                        InvDialogCommTerm.Current.RvecGetFormattedText(Handle, e.TargetItem as UIMRvec, e.Output as UIMNotifyEventOutput<string>);
                        e.Handled = true;
                        break;

                    case EUIMNotifyCode.RvecEvaluate:
                        InvDialogCommTerm.Current.RvecGetEvaluatedResult(Handle, e.TargetItem as UIMRvec, e.Output as UIMNotifyEventOutput<double?>);
                        e.Handled = true;
                        break;

                    case EUIMNotifyCode.ContextMenuItemClicked:
                        // Builds the parameter string from the command item's first binding. If
                        // that yields nothing, it uses a row;column pair instead, e.g. no binding
                        // with output Value 4 and Parameter 2 gives "4;2". The command id sent is
                        // empty when there is no CmdItem.
                        string paramStr = "";

                        // Go bind
                        if (e.CmdItem != null)
                        {
                            UIMItemBindings bindings = e.CmdItem.GetBindings();
                            if (bindings != null)
                            {
                                UIMItemBinding bnd = bindings.FirstOrDefault<UIMItemBinding>();
                                if (bnd != null)
                                    paramStr = bnd.BindToPropertyObjectSource();
                            }
                        }

                        // Check for list view output of RowIndex;ColumnIndex
                        if (paramStr.Length == 0)
                        {
                            // The pair is formatted with the invariant culture, so the text does
                            // not depend on the user's locale.
                            var idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            if (idxBasedOutput != null)
                                paramStr = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                        }

                        InvDialogCommTerm.Current.ContextMenuItemClick(Handle, e.ItemId, e.CmdItem == null ? string.Empty : e.CmdItem.Id, paramStr);
                        break;

                    case EUIMNotifyCode.OpenupContextMenu:
                        InvDialogCommTerm.Current.ContextMenuOpenClose(Handle, e.ItemId, true);
                        break;

                    case EUIMNotifyCode.CloseContextMenu:
                        InvDialogCommTerm.Current.ContextMenuOpenClose(Handle, e.ItemId, false);
                        break;

                    case EUIMNotifyCode.BeginApplyingPreset:
                        // A CommandTarget that is not a UIMCmdPanel becomes null, which
                        // _fire_BeginApplyingPreset treats as nothing to do; the event is still
                        // marked handled.
                        _fire_BeginApplyingPreset(Handle, e.CommandTarget as UIMCmdPanel);
                        break;

                    case EUIMNotifyCode.EndApplyingPreset:
                        _fire_EndApplyingPreset(Handle);
                        break;

                    case EUIMNotifyCode.MouseLeftButtonDown:
                        InvDialogCommTerm.Current.MouseLeftButtonDown(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.DetectOversizedHeight:
                        InvDialogCommTerm.Current.HandleOversizedHeight(Handle);
                        break;

                    case EUIMNotifyCode.BeginEditingPresetName:
                        InvDialogCommTerm.Current.BeginPresetNameEditing(Handle);
                        break;

                    case EUIMNotifyCode.BeginSavingPreset:
                        InvDialogCommTerm.Current.BeginPresetSaving(Handle);
                        break;

                    case EUIMNotifyCode.EndSavingPreset:
                        InvDialogCommTerm.Current.EndPresetSaving(Handle);
                        break;

                    case EUIMNotifyCode.EndEditingPresetName:
                        InvDialogCommTerm.Current.EndPresetNameEditing(Handle);
                        break;

                    case EUIMNotifyCode.KeyDown:
                        InvDialogCommTerm.Current.EnterKeyDown(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.UpdateUI:
                        InvDialogCommTerm.Current.ItemUpdateUI(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.ValidatePresets:
                        // These two preset cases cast CommandTarget directly, so a target that is
                        // not a panel throws InvalidCastException, which the catch passes on to
                        // the caller.
                        InvDialogCommTerm.Current.ValidatePresets(Handle, (UIMCmdPanel)e.CommandTarget, e.Output as UIMNotifyEventOutput<List<UIMValidationOutputArg>>);
                        break;

                    case EUIMNotifyCode.GetPresetNameSuggestion:
                        InvDialogCommTerm.Current.SuggestPresetName(Handle, (UIMCmdPanel)e.CommandTarget, e.Output as UIMNotifyEventOutput<string>);
                        break;

                    case EUIMNotifyCode.HUD_GetPosition:
                        InvDialogCommTerm.Current.GetHUDPosition(Handle, e.TargetItem as UIMRvec);
                        break;

                    case EUIMNotifyCode.HUD_ActiveIndication:
                        // Unlike the other HUD cases, this one passes the item's property
                        // collection instead of its Id.
                        InvDialogCommTerm.Current.HUDActiveIndication(Handle, e.TargetItem.GetProperties());
                        break;

                    case EUIMNotifyCode.HUD_TabKeyDown:
                        // A Tab key in the HUD goes through the generic ExecuteCommand path with
                        // the name HUDTabKeyDown, a parameter count of 0 and an empty parameter
                        // string.
                        InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "HUDTabKeyDown", 0, String.Empty);
                        break;

                    case EUIMNotifyCode.PreDelete:
                        InvDialogCommTerm.Current.ItemPreDelete(Handle, e.TargetItem.Id);
                        break;

                    case EUIMNotifyCode.ToolbarShown:
                        // The toolbar cases pass the toolbar's own Handle instead of the dialog
                        // Handle, and they cast the target directly, so any other item type
                        // throws.
                        InvDialogCommTerm.Current.ToolbarShown(((UIMToolBar)e.TargetItem).Handle);
                        break;

                    case EUIMNotifyCode.ToolbarHidden:
                        InvDialogCommTerm.Current.ToolbarHidden(((UIMToolBar)e.TargetItem).Handle);
                        break;

                    case EUIMNotifyCode.ToolbarDockTop:
                        // The three docking codes map one to one onto DockTop, DockBottom and
                        // DockFloating for ToolbarDrag.
                        InvDialogCommTerm.Current.ToolbarDrag(((UIMToolBar)e.TargetItem).Handle, DockTop);
                        break;

                    case EUIMNotifyCode.ToolbarDockBottom:
                        InvDialogCommTerm.Current.ToolbarDrag(((UIMToolBar)e.TargetItem).Handle, DockBottom);
                        break;

                    case EUIMNotifyCode.ToolbarFloating:
                        InvDialogCommTerm.Current.ToolbarDrag(((UIMToolBar)e.TargetItem).Handle, DockFloating);
                        break;

                    case EUIMNotifyCode.PreUpdatePanelHighlight:
                        InvDialogCommTerm.Current.UpdatePanelHighlight(Handle);
                        break;

                    case EUIMNotifyCode.CommitByEnter:
                        InvDialogCommTerm.Current.PreCommitByEnter(Handle);
                        break;

                    case EUIMNotifyCode.CancelByESC:
                        InvDialogCommTerm.Current.PreCancelByESC(Handle);
                        break;

                    case EUIMNotifyCode.EditingFinished:
                        {
                            // Only editors are reported. A null Value is sent as an empty string,
                            // and e.Output goes along as a string slot for a reply.
                            UIMEditor edit = e.TargetItem as UIMEditor;
                            if (edit != null)
                                InvDialogCommTerm.Current.EditingFinished(Handle, e.TargetItem.Id, (edit.Value == null) ? "" : edit.Value, e.Output as UIMNotifyEventOutput<string>);
                            break;
                        }

                    case EUIMNotifyCode.SearchCompleted:
                        InvDialogCommTerm.Current.SearchCompleted(Handle);
                        break;
                    default:
                        e.Handled = false;
                        return;
                }

                // Reached by every matched case, including those that already set Handled inside
                // the case.
                e.Handled = true;
            }
            catch
            {
                // A bare throw rethrows with the original stack trace, so InvDialogCommTerm
                // failures propagate out of the notifier delegate unchanged.
                throw;
            }
        }

        /// <summary>
        /// Handles the Extended* list-view codes, and only MFCDialog calls it. Cell events go
        /// through ExecuteCommand as "row;column" with parameter count 2, e.g. Value 5 and
        /// Parameter 1 give "5;1". Codes it does not know leave Handled false.
        /// </summary>
        static void ListViewMFCNotifierHandler(ulong Handle, object sender, UIMNotifyEventArgs e)
        {
            try
            {
                switch (e.Code)
                {
                    // The four cell cases differ only in the command name: ListCellValueChanged,
                    // ListBeginEdit, ListEndEdit and ListCellClicked.
                    case EUIMNotifyCode.ExtendedCellValueChanged:
                        {
                            UIMNotifyEventParameterOutput<int, int> idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            string indicies_str = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListCellValueChanged", 2, indicies_str);
                        }
                        break;

                    case EUIMNotifyCode.ExtendedCellEditBegin:
                        {
                            UIMNotifyEventParameterOutput<int, int> idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            string indicies_str = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListBeginEdit", 2, indicies_str);
                        }
                        break;

                    case EUIMNotifyCode.ExtendedCellEditEnd:
                        {
                            UIMNotifyEventParameterOutput<int, int> idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            string indicies_str = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListEndEdit", 2, indicies_str);
                        }
                        break;

                    case EUIMNotifyCode.ExtendedCellClick:
                        {
                            UIMNotifyEventParameterOutput<int, int> idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            string indicies_str = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListCellClicked", 2, indicies_str);
                        }
                        break;

                    case EUIMNotifyCode.ExtendedHoveringRowChanged:
                        {
                            // Sends the hovered row index as a single parameter, and only for list
                            // views; other targets are still marked handled.
                            var lv = e.TargetItem as UIMListView;
                            if (lv != null)
                                InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "HoveringRowChanged", 1, lv.HoveringItemIndex.ToString(CultureInfo.InvariantCulture));
                        }
                        break;

                    default:
                        e.Handled = false;
                        return;
                }

                e.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles the list-view codes that both notifier flavours use, turning each into an
        /// ExecuteCommand call. The count argument of each call matches the number of
        /// semicolon-separated values sent.
        /// </summary>
        static void ListViewCommonNotifierHandler(ulong Handle, object sender, UIMNotifyEventArgs e)
        {
            try
            {
                switch (e.Code)
                {
                    case EUIMNotifyCode.ListRowAdded:
                        {
                            // Added and deleted rows send the row index from the int output slot
                            // as the single parameter.
                            UIMNotifyEventOutput<int> idxOutput = e.Output as UIMNotifyEventOutput<int>;
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListRowAdded", 1, idxOutput.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        break;

                    case EUIMNotifyCode.ListRowDeleted:
                        {
                            UIMNotifyEventOutput<int> idxOutput = e.Output as UIMNotifyEventOutput<int>;
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListRowDeleted", 1, idxOutput.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        break;

                    case EUIMNotifyCode.ListActiveItemChanged:
                        {
                            // Sends "active;value": the list's ActiveItemIndex first, then the int
                            // in e.Output. For example, active row 2 with output 5 gives "2;5".
                            UIMListView lv = e.TargetItem as UIMListView;
                            UIMNotifyEventOutput<int> idxOutput = e.Output as UIMNotifyEventOutput<int>;
                            string indicies_str = lv.ActiveItemIndex.ToString(CultureInfo.InvariantCulture) + ";" + idxOutput.Value.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListActiveRowChanged", 2, indicies_str);
                        }
                        break;

                    case EUIMNotifyCode.ListGroupSelectionChanged:
                        {
                            UIMGroupListView lv = e.TargetItem as UIMGroupListView;
                            // An empty id is sent when no group is selected.
                            string GroupId = (lv.SelectedGroupItem != null) ? lv.SelectedGroupItem.Id : string.Empty;
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListSelectedGroupChanged", 1, GroupId);
                        }
                        break;

                    // Uses the same row;column encoding and command name as the MFC
                    // ExtendedCellClick case, so both codes reach the host in the same form.
                    case EUIMNotifyCode.ListCellClicked:
                        {
                            UIMNotifyEventParameterOutput<int, int> idxBasedOutput = e.Output as UIMNotifyEventParameterOutput<int, int>;
                            string indicies_str = idxBasedOutput.Value.ToString(CultureInfo.InvariantCulture) + ";" + idxBasedOutput.Parameter.ToString(CultureInfo.InvariantCulture);
                            InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "ListCellClicked", 2, indicies_str);
                        }
                        break;

                    // A synchronous comparison round trip. Column, row1 and row2 go out as three
                    // values, e.g. "0;3;7", and the first Int32 of the reply is assigned to
                    // CompareResult. A target that is not a list view sends nothing but is still
                    // marked handled.
                    case EUIMNotifyCode.ListSortCallback:
                        {
                            UIMListView lvw = e.TargetItem as UIMListView;
                            if (lvw != null)
                            {
                               UIMListViewColumnDefinition.SortCallbackEventData sortEventData = lvw.ColumnDefinition.m_SortCallbackEventData;
                               BinaryReader result = InvDialogCommTerm.Current.ExecuteCommand(Handle, lvw.Id, "ListSortCallback", 3, sortEventData.Column.ToString() + ";" + sortEventData.Row1.ToString() + ";" + sortEventData.Row2.ToString());
                               sortEventData.CompareResult = result.ReadInt32();
                            }

                        }
                        break;

                    default:
                        e.Handled = false;
                        return;
                }

                e.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the common list handler for its side effects, then forces Handled to false so
        /// NewNGx always continues into its own switch. For example, ListRowAdded is sent as
        /// "ListRowAdded"; NewNGx has no case for it, so when bEnabled is true it is also reported
        /// through _fire_PropertiesChanged.
        /// </summary>
        static void ListViewNGxNotifierHandler(ulong Handle, object sender, UIMNotifyEventArgs e)
        {
            ListViewCommonNotifierHandler(Handle, sender, e);
            e.Handled = false;
        }

        /// <summary>
        /// Each get builds a delegate that tries CommonHandler, the MFC list handler and the common
        /// list handler, in that order, and returns once one of them handles the code. This
        /// delegate does not read bEnabled. GetNotifier falls back to it when a panel has none
        /// stored.
        /// </summary>
        public static Action<ulong, object, UIMNotifyEventArgs, bool> MFCDialog
        {
            get
            {
                return delegate(ulong Handle, object sender, UIMNotifyEventArgs e, bool bEnabled)
                {
                    try
                    {
                        CommonHandler(Handle, sender, e);
                        if (e.Handled)
                            return;

                        ListViewMFCNotifierHandler(Handle, sender, e);
                        if (e.Handled)
                            return;

                        ListViewCommonNotifierHandler(Handle, sender, e);
                        if (e.Handled)
                            return;

                        // Codes that none of the three handlers claimed; any code not listed here
                        // stays unhandled.
                        switch (e.Code)
                        {
                            // Left and right clicks are both reported as a button click.
                            case EUIMNotifyCode.ButtonLeftClicked:
                            case EUIMNotifyCode.ButtonRightClicked:
                                _fire_ButtonClicked(Handle, e.TargetItem);
                                e.Handled = true;
                                break;

                            case EUIMNotifyCode.EditChanged:
                                // Casts the target directly to UIMEditor and sends its current
                                // Value.
                                InvDialogCommTerm.Current.EditChanged(Handle, e.TargetItem.Id, ((UIMEditor)e.TargetItem).Value);
                                e.Handled = true;
                                break;

                            case EUIMNotifyCode.ListItemSelectionChanged:
                                {
                                    // Selectors report SelectedIndex and list views report
                                    // ActiveItemIndex. A target that is neither sends nothing but
                                    // is still marked handled.
                                    UIMSelector selector = e.TargetItem as UIMSelector;
                                    UIMListView lv = e.TargetItem as UIMListView;
                                    if (selector != null)
                                    {
                                        InvDialogCommTerm.Current.SelectionChanged(Handle, e.TargetItem.Id, selector.SelectedIndex);
                                    }
                                    else if (lv != null)
                                    {
                                        InvDialogCommTerm.Current.SelectionChanged(Handle, e.TargetItem.Id, lv.ActiveItemIndex);
                                    }
                                    e.Handled = true;
                                }
                                break;

                            case EUIMNotifyCode.ListItemSelectionCleared:
                                InvDialogCommTerm.Current.SelectionCleared(Handle, e.TargetItem.Id);
                                e.Handled = true;
                                break;

                            case EUIMNotifyCode.IsActiveChanged:
                                {
                                    // Sends the Rvec's IsActive state; a target that is not an
                                    // Rvec is marked handled without a call.
                                    UIMRvec rvec = e.TargetItem as UIMRvec;
                                    if (rvec != null)
                                        InvDialogCommTerm.Current.IsActiveChanged(Handle, e.TargetItem.Id, rvec.IsActive);
                                    e.Handled = true;
                                    break;
                                }

                            case EUIMNotifyCode.ValueChanged:
                                // A generic value change is reported as an item state change that
                                // carries only the item Id.
                                InvDialogCommTerm.Current.ItemStateChanged(Handle, e.TargetItem.Id);
                                e.Handled = true;
                                break;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                };
            }
        }

        /// <summary>
        /// Each get builds the NGx delegate: CommonHandler, then the list handler that never claims
        /// the event, then its own switch. Anything still unhandled is sent as a property change
        /// when bEnabled is true.
        /// </summary>
        public static Action<ulong, object, UIMNotifyEventArgs, bool> NewNGx
        {
            get
            {
                return delegate(ulong Handle, object sender, UIMNotifyEventArgs e, bool bEnabled)
                {
                    CommonHandler(Handle, sender, e);
                    if (e.Handled)
                        return;

                    ListViewNGxNotifierHandler(Handle, sender, e);
                    if (e.Handled)
                        return;

                    switch (e.Code)
                    {
                        case EUIMNotifyCode.ButtonLeftClicked:
                            // Compares the exact runtime type, so a subclass of UIMButton fires no
                            // click here; the event is marked handled either way.
                            if (e.TargetItem.GetType() == typeof(UIMButton))
                                _fire_ButtonClicked(Handle, e.TargetItem);
                            e.Handled = true;
                            break;

                        case EUIMNotifyCode.ButtonRightClicked:
                            // A right click toggles IsActive on a select button, and the cast
                            // throws for any other target. Handled is not set here, so when
                            // bEnabled is true the toggle then goes out through
                            // _fire_PropertiesChanged.
                            var sbtn = (UIMSelectButton)e.TargetItem;
                            sbtn.IsActive = !sbtn.IsActive;
                            break;

                        case EUIMNotifyCode.RVECDrivenValueChanged:
                            UIMRvec rvec = e.TargetItem as UIMRvec;
                            // Sent only when the Rvec has a driven value being applied; the event
                            // is marked handled even when nothing is sent.
                            string drivenValStr = (rvec != null) ? rvec.GetApplyingDrivenValue() : null;
                            if (drivenValStr != null)
                                InvDialogCommTerm.Current.DrivenValueChanged(Handle, e.TargetItem.Id, drivenValStr);
                            e.Handled = true;
                            break;

                        case EUIMNotifyCode.EditChanged:
                            // Reuses the rvec variable from the case above, because switch
                            // sections share one scope. While an Rvec has an applying driven
                            // value, its edit is not sent as EditChanged; that value goes out
                            // through the RVECDrivenValueChanged case instead.
                            rvec = e.TargetItem as UIMRvec;
                            if (rvec == null || rvec.GetApplyingDrivenValue() == null)
                                InvDialogCommTerm.Current.EditChanged(Handle, e.TargetItem.Id, ((UIMEditor)e.TargetItem).Value);
                            e.Handled = true;
                            break;

                        // These list item codes are consumed without any call, which keeps them
                        // out of the property-changed fallback below.
                        case EUIMNotifyCode.ListItemSelected:
                        case EUIMNotifyCode.ListItemDeselected:
                        case EUIMNotifyCode.ListItemChecked:
                        case EUIMNotifyCode.ListItemUnchecked:
                        case EUIMNotifyCode.ListItemDoubleClicked:
                            e.Handled = true;
                            break;

                        case EUIMNotifyCode.ExtendedHoveringRowChanged:
                            // Sends 1 while the selector is hovered and 0 otherwise. A target that
                            // is not a selector stays unhandled and so reaches the fallback.
                            UIMSelector selector = e.TargetItem as UIMSelector;
                            if (selector != null)
                            {
                                int hoverFlag = selector.IsMouseHovered ? 1 : 0;
                                InvDialogCommTerm.Current.ExecuteCommand(Handle, e.TargetItem.Id, "SelectorMouseHovered", 1, hoverFlag.ToString());
                                e.Handled = true;
                            }
                            break;
                    }

                    // Fallback for every code no handler claimed. When bEnabled is false the event
                    // stays unhandled and nothing is sent.
                    if (!e.Handled && bEnabled)
                    {
                        _fire_PropertiesChanged(Handle, e.TargetItem);
                        e.Handled = true;
                    }
                };
            }
        }
        /// <summary>
        /// Makes one ItemProperties call per binding of the item, each with that binding's
        /// property-source string; an item without bindings sends nothing.
        /// </summary>
        static void _fire_PropertiesChanged(ulong handle, UIMItem item)
        {
            UIMItemBindings bindings = item.GetBindings();
            if (bindings != null)
            {
                foreach (UIMItemBinding ib in bindings)
                {
                    string bindingInfo = ib.BindToPropertyObjectSource();
                    InvDialogCommTerm.Current.ItemProperties(handle, item.Id, bindingInfo);
                }
            }
        }

        /// <summary>
        /// A dynamic button is reported through the static parent that FindStaticParent returns, as
        /// ChildButtonClicked. The call carries the parent's extra info joined with ';' and the
        /// array length as the count, so {"3","1"} gives count 2 and "3;1". A dynamic button
        /// without such a parent sends nothing; a static button sends ButtonClicked with its own
        /// Id.
        /// </summary>
        static void _fire_ButtonClicked(ulong handle, UIMItem button)
        {
            if (button.IsDynamic)
            {
                UIMComplexItem parent = button.FindStaticParent();
                if (parent == null)
                    return;

                string[] extraInfo = parent.GetExtraInfo(button);
                InvDialogCommTerm.Current.ExecuteCommand(handle, parent.Id, "ChildButtonClicked", extraInfo.Length, String.Join(";", extraInfo));
            }
            else
                InvDialogCommTerm.Current.ButtonClicked(handle, button.Id);
        }

        static void _fire_SelectionCleared(ulong handle, string buttonId)
        {
            InvDialogCommTerm.Current.SelectionCleared(handle, buttonId);
        }

        /// <summary>
        /// Does nothing without a panel. In OnApply validation mode the current preset is
        /// validated, with no output slot, before BeginApplyingPreset is sent. A panel with no
        /// current preset sends a null id and a null name.
        /// </summary>
        static void _fire_BeginApplyingPreset(ulong Handle, UIMCmdPanel panel)
        {
            if (panel == null)
                return;

            if (AdCmdPresetSet.EPresetValidationMode.OnApply == panel.PresetValidationMode)
            {
                InvDialogCommTerm.Current.ValidateCurrentPreset(Handle, panel, null);
            }

            string presetId = panel.GetCurrentPreset()?.PresetId;
            string presetName = panel.GetCurrentPreset()?.Name;
            InvDialogCommTerm.Current.BeginApplyingPreset(Handle, presetId, presetName);
        }

        static void _fire_EndApplyingPreset(ulong Handle)
        {
            InvDialogCommTerm.Current.EndApplyingPreset(Handle);
        }
    }
}
