namespace Autodesk.UIModel
{
    /// <summary>
    /// The numeric values are fixed and must not be renumbered. NoNotifyCode, -1, means that no
    /// notification applies.
    /// </summary>
    public enum EUIMNotifyCode
    {
        NoNotifyCode = -1,
        ButtonClicked = 0,
        SelectButtonClicked = 1, // it is obsolete, go button will set it not applicable
        CheckBoxIsCheckedChanged = 2,
        SelectionChanged = 3,   // it's the wpf ListControl.SelectionChanged event,
        SelectionCleared = 4,
        DropDownOpened = 5,
        DropDownClosed = 6,
        PreviewTextInput = 7,
        LostKeyboardFocus = 8,
        KeyDown = 9,
        ActivateFilter = 10,
        EditChanged = 11,
        EditorValueChanged = 12,
        ContextMenu = 13,  // Click the context menu button
        ContextMenuOpened = 14,
        ContextMenuClosed = 15,
        ContextMenuItemSelected = 16,
        GotFocus = 17,
        IsActiveChanged = 18,
        RVECParameters = 19,
        /// <summary>
        /// Codes 20 and 21 form a pair around applying a preset.
        /// </summary>
        BeginApplyingPreset = 20, // For PresetBox, tells the UIM to notify commands to set the parameter values.
        EndApplyingPreset = 21,   // For PresetBox, tells the UIM that preset application has been completed
        ActivateContext = 22,
        PanelAutoResized = 23,
        MouseLeftButtonDown = 24,
        BeginPresetNameEditing = 25,
        EndPresetNameEditing = 26,
        HandleOversizedHeight = 27,
        EnterKeyDown = 28,
        ItemStateChanged = 29,
        /// <summary>
        /// Codes 30 to 35 concern RVEC values: the full value, tolerance values and the evaluated
        /// result.
        /// </summary>
        RVECFullValue = 30,          // In FloatingRVEC, tells the parameter variable the full value, i.e. d0=23.1
        IsRVECValueToleranced = 31,  // Called on the UI thread, i.e. when we want to display the "editor" view.
        SetRVECIsToleranced = 32, // Tolerance checkbox value changed, tells the variable to unselect the tolerance expressions.
        RVECToleranceValue = 33, // Called when user enters tol value into box, inventor forms ful value
        LoadRVECToleranceValue = 34,
        RvecGetEvaluatedResult = 35,
        ItemUpdateUI = 36,
        ///<summary>
        /// Support preview context change before actual context change happended.
        ///</summary>
        PreviewContextNameChange = 37,
        /// <summary>
        /// Codes 38 and 39 concern the HUD: its position and the Tab key.
        /// </summary>
        GetHUDPosition = 38,
        HUDTabkeyDown = 39,
        FloatingRVECActiveIndication = 40,
        ValidatePresets = 41, // Check validity of presets and adjust/hide presets that can not applied.
        /// <summary>
        /// Codes 42 to 50 report list view rows, cells, sorting and group changes.
        /// </summary>
        ListViewRowAdded = 42,
        ListViewRowDeleted = 43,
        ListViewActiveRowChanged = 44,
        ListViewCellValueChanged = 45,
        ListViewCellClicked = 46,
        ListViewBeginEditCell = 47,
        ListViewEndEditCell = 48,
        ListViewSortCallback = 49,
        ListViewSelectedGroupChanged = 50,
        MouseEnter = 51,
        RvecNotDriven = 52,
        RvecGetFormattedText = 53,
        ItemPreDelete = 54,
        ToolbarShown = 55,
        ToolbarHidden = 56,
        /// <summary>
        /// Codes 57 to 59 are sent in order for one toolbar drag: start, drag, end.
        /// </summary>
        ToolbarStartDrag = 57,
        ToolbarDrag = 58, // While dragging toolbar
        ToolbarEndDrag = 59,
        SelectButtonGetColor = 60,
        UpdatePanelHighlight = 61,
        SetDrivenValue = 62,
        PreCommitByEnter = 63, // UIM notify UI pre-set, fired before EditorValueChanged
        PreCancelByESC = 64,
        EditingFinished = 65, // UIM notify UI one value has been changed and editing has finished; Indicating that panel can determine whether to swithc to next focus.
        /// <summary>
        /// Codes 66 to 68 form one preset-saving sequence: begin, suggest a name, end.
        /// </summary>
        BeginPresetSaving = 66, // UI -> UIM For preset saving behavior, tells the UIM to notify commands to get the parameter values.
        SuggestPresetName = 67, // UIM -> Command 
        EndPresetSaving = 68, // UI -> UIM
        SearchCompleted = 69,

        /// <summary>
        /// Codes 74 to 78 are the notifications that only the callers name; nothing in this
        /// assembly raises them yet.
        /// </summary>
        ListItemSelected = 74,
        ListItemDeselected = 75,
        ListItemChecked = 76,
        ListItemUnchecked = 77,
        ListItemDoubleClicked = 78,

        // The callers' names of the codes above.
        ButtonLeftClicked = ButtonClicked,
        ListItemSelectionChanged = SelectionChanged,
        ListItemSelectionCleared = SelectionCleared,
        DropDownOpen = DropDownOpened,
        DropDownClose = DropDownClosed,
        ActiveFilterChanged = ActivateFilter,
        ValueChanged = EditorValueChanged,
        PopupMenuRequested = ContextMenu,
        OpenupContextMenu = ContextMenuOpened,
        CloseContextMenu = ContextMenuClosed,
        ContextMenuItemClicked = ContextMenuItemSelected,
        MenuItemSelect = ContextMenuItemSelected,
        // The selector's selection (what the host's selector calls block while they set it).
        ActiveItemChanged = SelectionChanged,
        RequestParameters = RVECParameters,
        BreadCrumbItemSwitch = ActivateContext,
        ItemAutoSize = PanelAutoResized,
        BeginEditingPresetName = BeginPresetNameEditing,
        EndEditingPresetName = EndPresetNameEditing,
        DetectOversizedHeight = HandleOversizedHeight,
        RequestFullValue = RVECFullValue,
        IsValueToleranced = IsRVECValueToleranced,
        SetToleranced = SetRVECIsToleranced,
        RequestToleranceValue = RVECToleranceValue,
        LoadToleranceValue = LoadRVECToleranceValue,
        RvecEvaluate = RvecGetEvaluatedResult,
        UpdateUI = ItemUpdateUI,
        PreviewBreadCrumbItemLabelText = PreviewContextNameChange,
        HUD_GetPosition = GetHUDPosition,
        HUD_TabKeyDown = HUDTabkeyDown,
        HUD_ActiveIndication = FloatingRVECActiveIndication,
        ListRowAdded = ListViewRowAdded,
        ListCtrlRowInserted = ListViewRowAdded,
        ListRowDeleted = ListViewRowDeleted,
        ListActiveItemChanged = ListViewActiveRowChanged,
        ExtendedCellValueChanged = ListViewCellValueChanged,
        ListCellClicked = ListViewCellClicked,
        ExtendedCellEditBegin = ListViewBeginEditCell,
        ExtendedCellEditEnd = ListViewEndEditCell,
        ListSortCallback = ListViewSortCallback,
        ListGroupSelectionChanged = ListViewSelectedGroupChanged,
        ExtendedHoveringRowChanged = MouseEnter,
        PreDelete = ItemPreDelete,
        GetColor = SelectButtonGetColor,
        PreUpdatePanelHighlight = UpdatePanelHighlight,
        RVECDrivenValueChanged = SetDrivenValue,
        CommitByEnter = PreCommitByEnter,
        CancelByESC = PreCancelByESC,
        BeginSavingPreset = BeginPresetSaving,
        GetPresetNameSuggestion = SuggestPresetName,
        EndSavingPreset = EndPresetSaving,
        // A click on a select button that its container cannot activate (the panel toggles it).
        ButtonRightClicked = SelectButtonClicked,
        ExtendedCellClick = ListViewCellClicked,
        // What a check and a text set by the host raise (their blockers keep them from echoing).
        ImageChanged = CheckBoxIsCheckedChanged,
        TextRendered = EditChanged,
        // The toolbar host's move: the host gets the window message of each (WM_ENTERSIZEMOVE, WM_MOVE, WM_EXITSIZEMOVE).
        ToolbarDockTop = ToolbarStartDrag,
        ToolbarDockBottom = ToolbarDrag,
        ToolbarFloating = ToolbarEndDrag,
    }
}
