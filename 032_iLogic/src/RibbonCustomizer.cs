using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.InventorAddins.Common;
using iLogic.My.Resources;
using iLogic.Utility;
using Inventor;
using Application = Inventor.Application;

namespace iLogic;

/// <summary>
/// Adds the rule-automation panel and buttons to the zero-document, part, assembly and drawing
/// ribbons; the presentation, iFeatures and unknown-document ribbons are left unchanged.
/// </summary>
internal sealed class RibbonCustomizer(StandardAddInServer iLogicAddIn)
{
    private readonly StandardAddInServer m_iLogicAddIn = iLogicAddIn;
    private readonly AddinCheck m_addinCheck = new(iLogicAddIn.Application);
    private Application Application => m_iLogicAddIn.Application;
    private string ClientIdString => m_iLogicAddIn.ClientIdString;
    private Button GetCommandButton(string internalName) => m_iLogicAddIn.GetCommandButton(internalName);
    private static string iLogicPanelDisplayName => StringsA1.ProductName;

    private const string ZeroDocRibbonInternalName = "ZeroDoc";
    private const string PartRibbonInternalName = "Part";
    private const string AssemblyRibbonInternalname = "Assembly";
    private const string DrawingRibbonInternalName = "Drawing";
    private const string PresentationRibbonInternalName = "Presentation";
    private const string iFeaturesRibbonInternalName = "iFeatures";
    private const string UnknownDocumentRibbonInternalName = "UnknownDocument";
    private const string ToolsTabInternalName = "id_TabTools";
    private const string ManageTabInternalName = "id_TabManage";
    private const string OptionsPanelInternalName = "id_PanelP_ToolsOptions";
    private const string iLogicPanelInternalName = "iLogic.RibbonPanel";

    /// <summary>
    /// Loaded at most once per process and shared by all instances; stays null if the resource
    /// dictionary could not be loaded, so loading is retried on the next call.
    /// </summary>
    private static IEnumerable<iLogicCmdUpdateInfo>? _iLogicCmdUpdateInfos;

    public void CustomizeRibbons()
    {
        // Ribbons whose internal name matches none of the cases below are skipped.
        foreach (Ribbon ribbon in Application.UserInterfaceManager.Ribbons)
            switch (ribbon.InternalName)
            {
                case ZeroDocRibbonInternalName:
                    CustomizeZeroDocRibbon(ribbon);
                    break;
                case PartRibbonInternalName:
                    CustomizePartRibbon(ribbon);
                    break;
                case AssemblyRibbonInternalname:
                    CustomizeAssemblyRibbon(ribbon);
                    break;
                case DrawingRibbonInternalName:
                    CustomizeDrawingRibbon(ribbon);
                    break;
            }

        // Refresh the ribbon to call GetEnabled for our commands.
        Application.RefreshRibbonForComparison();
    }

    /// <summary>
    /// Gets a <see cref="CommandControl"/> by its internal name.
    /// </summary>
    /// <param name="collection">CommandControls collection.</param>
    /// <param name="internalName">Collection item internal name.</param>
    private static CommandControl? GetControl(CommandControls collection, string internalName) => collection.Cast<CommandControl>().Where(item => item.InternalName == internalName).SingleOrDefault();
    
    /// <summary>
    /// Add a panel to a <see cref="RibbonTab"/>, removing any panel with the same internal name.
    /// </summary>
    /// <param name="tab">The tab to which the panel will be added.</param>
    /// <param name="displayName">The panel's label in the UI.</param>
    /// <param name="internalName">Unique ID for the panel. Should be the same across sessions to support location saved by the layout manager.</param>
    /// <param name="clientId">Predefined identifier. Provided by AddIns, but that parameter to the <see cref="StandardAddInServer.Activate"/> method. Identifies UI as being created by that AddIn. When unloading an AddIn, the ribbons are cleaned up by removing any UI associated with the AddIn.</param>
    /// <param name="targetPanelInternalName">The internal name (id) of the panel to which our panel will be positioned relative to,</param>
    /// <param name="insertBeforeTargetPanel">Whether to position the panel before the target (<c>true</c>), or after (<c>false</c>).</param>
    private static RibbonPanel AddPanel(RibbonTab tab, string displayName, string internalName, string clientId, string targetPanelInternalName, bool insertBeforeTargetPanel)
    {
        var ribbonPanels = tab.RibbonPanels;
        // SingleOrDefault throws if the tab already holds more than one panel with this internal
        // name.
        var panel = ribbonPanels.Cast<RibbonPanel>().Where(ribbonPanel => ribbonPanel.InternalName == internalName).SingleOrDefault();
        if (panel is not null)
            panel.Delete();

        // Deleting first keeps repeated customization from leaving two panels with the same
        // internal name.
        panel = ribbonPanels.Add(displayName, internalName, clientId, targetPanelInternalName, insertBeforeTargetPanel);
        
        // An empty target name means there is no anchor panel, so no repositioning is attempted.
        if (!string.IsNullOrEmpty(targetPanelInternalName))
            panel.Reposition(targetPanelInternalName, insertBeforeTargetPanel);
        
        // Use the alternate slideout key tip if the first one is rejected.
        if (internalName == iLogicPanelInternalName)
            if (!SetSlideOutKeyTip(panel, CommandResources.iLogic_RibbonPanelSlideout_Keytip))
                SetSlideOutKeyTip(panel, CommandResources.iLogic_RibbonPanelSlideoutAlternate_Keytip);

        // The panel is returned even when both slideout key tips were rejected.
        return panel;
    }

    /// <summary>
    /// Add configuration and parameter buttons to 'Options' panel (formerly 'Dynamics').
    /// </summary>
    private void CustomizeOptionsPanel(Ribbon ribbon, string tabName, string internalName, bool zeroDoc)
    {
        // Throws if the tab or panel is missing; the callers catch COMException and
        // ArgumentException, so the rest of that ribbon's customization is then skipped.
        var optionsPanelSlideouts = ribbon.RibbonTabs[tabName].RibbonPanels[internalName].SlideoutControls;
        AddSlideoutButton(optionsPanelSlideouts, "Configuration", ButtonSize.Small);

        // The zero-document ribbon has no parameter panels, so the XML import and export buttons
        // are only added for document ribbons.
        if (!zeroDoc)
            foreach (var parameterPanelSlideouts in FindParametersButtonPanels(ribbon).Select(p => p.SlideoutControls))
            {
                AddSlideoutButton(parameterPanelSlideouts, "XmlImport", ButtonSize.Small);
                AddSlideoutButton(parameterPanelSlideouts, "XmlExport", ButtonSize.Small);
            }
    }

    /// <summary>
    /// Any COM or argument failure stops this ribbon's customization without affecting the other
    /// ribbons.
    /// </summary>
    private void CustomizeZeroDocRibbon(Ribbon ribbon)
    {
        try
        {
            CustomizeOptionsPanel(ribbon, ToolsTabInternalName, OptionsPanelInternalName, zeroDoc: true);

            var iLogicPanel = AddPanel(ribbon.RibbonTabs[ToolsTabInternalName], iLogicPanelDisplayName, iLogicPanelInternalName, ClientIdString, "id_PanelZ_ToolsContentCenter", false);
            AddRibbonButton(iLogicPanel, "iCopy", ButtonSize.Small);
        }
        catch (COMException) { }
        catch (ArgumentException) { }
    }

    /// <summary>
    /// If the given existing button is a plain button, change it to a split button MRU (Most Recently Used List)
    /// that holds the existing button and the given new button.
    /// </summary>
    /// <param name="panel">The panel which contains the command button.</param>
    /// <param name="existingButtonName">The (internal) name of the command button to convert to a split button MRU.</param>
    /// <param name="newButton">The button to add to the split button MRU.</param>
    private void ChangeButtonToSplitButtonMRU(RibbonPanel panel, string existingButtonName, Button newButton)
    {
        // CommandControls is indexed from 1, so the search runs from 1 to Count inclusive.
        var ribbonPanelControls = panel.CommandControls;
        var position = 1;
        while (position <= ribbonPanelControls.Count)
        {
            if (ribbonPanelControls[position].InternalName == existingButtonName)
                break;
            ++position;
        }
        // Position ends at Count + 1 when no control has the given name.
        if (position > ribbonPanelControls.Count) // No match found
            return;

        var existingButton = ribbonPanelControls[position];

        // Only a plain button is converted.
        if (existingButton.ControlType != CommandControlTypesEnum.kButtonControl)
            return;

        var existingButtonUseLargeIcons = existingButton.UseLargeIcon;
        var existingButtonShowText = existingButton.ShowText;
        var existingButtonDefinition = (ButtonDefinition)existingButton.ControlDefinition;
        // The size, text and definition are read before Delete because the control cannot be used
        // after it is deleted.
        existingButton.Delete();

        // Was the button we deleted already incorporated into a split button MRU?
        if (GetControl(ribbonPanelControls, existingButtonDefinition.InternalName!) is not null)
            return;

        // The existing definition is added first, so it stays the first item in the split button.
        var buttonDefinitions = Application.TransientObjects.CreateObjectCollection();
        buttonDefinitions.Add(existingButtonDefinition);
        buttonDefinitions.Add(newButton.ButtonDefinition);
    
        // insert it where the existing button was.
        var predecessorPosition = position - 1;
        // Position 1 has no predecessor, so an empty name is passed and the split button goes in
        // at the start of the panel.
        var predecessorInternalName = predecessorPosition > 0 ? ribbonPanelControls[predecessorPosition].InternalName : string.Empty;

        CommandControl control = ribbonPanelControls.AddSplitButtonMRU(buttonDefinitions, existingButtonUseLargeIcons, existingButtonShowText, predecessorInternalName, false);
        SetKeyTip(control, newButton.CommandFactory);
    }

    /// <summary>
    /// Only panels that already contain the parameters command are returned; a missing tab or panel
    /// is traced and skipped.
    /// </summary>
    private IEnumerable<RibbonPanel> FindParametersButtonPanels(Ribbon ribbon)
    {
        List<RibbonPanel> panels = [];
        void AddParameterPanel(string tabName, string panelName)
        {
            try
            {
                var panel = ribbon.RibbonTabs[tabName].RibbonPanels[panelName];
                if (panel.CommandControls["AppParametersCmd"] is not null)
                    panels.Add(panel);
            }
            catch { Trace.WriteLine("Error in AddParameterPanel"); }
        }
        switch (ribbon.InternalName)
        {
            case PartRibbonInternalName:
                AddParameterPanel("id_TabSheetMetal",       "id_PanelP_ToolsParameters");
                AddParameterPanel("id_TabModel",            "id_PanelP_ToolsParameters");
                AddParameterPanel("id_TabSketch",           "id_PanelP_ToolsParameters");
                AddParameterPanel("id_TabInspect",          "id_PanelP_ToolsParameters");
                AddParameterPanel(ManageTabInternalName,    "id_PanelP_ToolsParameters");
                AddParameterPanel("id_Tab3DSketch",         "id_PanelP_ToolsParameters");
                // Route and tube-and-pipe tabs only exist when those add-ins are loaded.
                if (m_addinCheck.TubeAndPipeLoaded)
                    AddParameterPanel("id_TabRoute",        "id_PanelP_ToolsParameters");
                break;

            case AssemblyRibbonInternalname:
                AddParameterPanel("id_TabAssemble",         "id_PanelA_AssembleManage");
                AddParameterPanel("id_TabModel",            "id_PanelA_ModelManage");
                AddParameterPanel("id_TabWeld",             "id_PanelA_WeldManage");
                if (m_addinCheck.TubeAndPipeLoaded)
                {
                    AddParameterPanel("id_TabTube_Pipe",        "id_PanelP_ToolsParameters");
                    AddParameterPanel("id_TabTube_Pipe_Run",    "id_PanelP_ToolsParameters");
                }
                if (m_addinCheck.DynamicSimulationLoaded)
                    AddParameterPanel("id_TabSimulation",       "id_PanelA_SimulationMaterial");
                break;

            case DrawingRibbonInternalName:
                AddParameterPanel(ManageTabInternalName,    "id_PanelP_ToolsParameters");
                break;
        }
        return panels;
    }
    
    /// <summary>
    /// Buttons whose command is unavailable are skipped; AddRibbonButton then returns null.
    /// </summary>
    private void AddRibbonButtons(RibbonPanel iLogicPanel)
    {
        AddRibbonButton(iLogicPanel, "AddRule", ButtonSize.Large);
        AddRibbonButton(iLogicPanel, "RuleBrowser", ButtonSize.Small);
        AddRibbonButton(iLogicPanel, "EventTriggers", ButtonSize.Small);
        AddRibbonButton(iLogicPanel, "Trigger", ButtonSize.Small);
        // Hidden because generally unused - but this is an example of adding a button dedicated to a single rule.
        if (AddRibbonButton(iLogicPanel, "FreeILogicMemory", ButtonSize.Small) is CommandControl freeMemoryControl)
            freeMemoryControl.Visible = false;

        // Display AddForm button in a slideout panel rather than separate line of toolbar
        AddSlideoutButton(iLogicPanel, "AddForm", ButtonSize.Small);
        AddSlideoutButton(iLogicPanel, "RegenAllRules", ButtonSize.Small);
        AddSlideoutButton(iLogicPanel, "DeleteAllRules", ButtonSize.Small);
    }

    private void CustomizePartRibbon(Ribbon ribbon)
    {
        try
        {
            CustomizeOptionsPanel(ribbon, ToolsTabInternalName, OptionsPanelInternalName, zeroDoc: false);

            var iLogicPanel = AddPanel(ribbon.RibbonTabs[ManageTabInternalName], iLogicPanelDisplayName, iLogicPanelInternalName, ClientIdString, "id_PanelP_ToolsAuthor", false);
            AddRibbonButtons(iLogicPanel);
        }
        catch (COMException) { }
        catch (ArgumentException) { }
    }

    private void CustomizeAssemblyRibbon(Ribbon ribbon)
    {
        try
        {
            CustomizeOptionsPanel(ribbon, ToolsTabInternalName, OptionsPanelInternalName, zeroDoc: false);

            var componentPanel = ribbon.RibbonTabs["id_TabAssemble"].RibbonPanels["id_PanelA_AssembleComponent"];

            // Add new button to the ribbon.
            var placeNewPartButton = GetCommandButton("PlaceComponent");

            var addedToSplitButton = false;
            // When the place split button already exists, the new button becomes one of its
            // children and no MRU conversion is done.
            if (GetControl(componentPanel.CommandControls, "AssemblyPlaceSplit") is CommandControl foundControl)
            {
                // Add new components to existing split buttons.
                if (foundControl.ControlType is CommandControlTypesEnum.kSplitButtonPopupCommandControl or CommandControlTypesEnum.kSplitButtonMRUCommandControl)
                {
                    foundControl.ChildControls.AddButton(placeNewPartButton.ButtonDefinition);
                    addedToSplitButton = true;
                }
            }

            // Modify the place component command button to be a split button if not already modified.
            if (!addedToSplitButton)
            {
                try
                {
                    // The conversion only happens while the place component control is still a
                    // plain button, so a second run does not convert it again.
                    if (GetControl(componentPanel.CommandControls, "AssemblyPlaceComponentCmd") is CommandControl buttonControl)
                        if (buttonControl.ControlType is CommandControlTypesEnum.kButtonControl)
                            ChangeButtonToSplitButtonMRU(componentPanel, buttonControl.InternalName, placeNewPartButton);
                }
                catch (COMException) { }
            }

            var iLogicPanel = AddPanel(ribbon.RibbonTabs[ManageTabInternalName], iLogicPanelDisplayName, iLogicPanelInternalName, ClientIdString, "id_PanelA_ToolsAuthor", false);
            AddRibbonButtons(iLogicPanel);
        }
        catch (COMException) { }
        catch (ArgumentException) { }
    }

    private void CustomizeDrawingRibbon(Ribbon ribbon)
    {
        try
        {
            CustomizeOptionsPanel(ribbon, ToolsTabInternalName, OptionsPanelInternalName, zeroDoc: false);

            var iLogicPanel = AddPanel(ribbon.RibbonTabs[ManageTabInternalName], iLogicPanelDisplayName, iLogicPanelInternalName, ClientIdString, "id_PanelD_ToolsDefine", false);
            AddRibbonButtons(iLogicPanel);
        }
        catch (COMException) { }
        catch (ArgumentException) { }
    }

    private enum ButtonSize
    {
        Large,
        Small,
    }

    private CommandControl AddRibbonButton(RibbonPanel panel, string internalName, ButtonSize buttonSize) => AddRibbonButton(panel.CommandControls, internalName, buttonSize);

    /// <summary>
    /// Returns false when the host rejects the key tip, for example because it is already in use,
    /// so the caller can try another one.
    /// </summary>
    private static bool SetKeyTip(CommandControl control, string keyTip)
    {
        try
        {
            control.KeyTip = keyTip;
            return true;
        }
        catch (COMException)
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the <paramref name="control"/> keyboard accelerator to that provided by <paramref name="commandFactory"/>, prefixing it with 'I' if needed.
    /// </summary>
    /// <param name="control">The control to modify.</param>
    /// <param name="commandFactory">The command factory to which the control is attached.</param>
    private static void SetKeyTip(CommandControl control, Autodesk.InventorAddins.Common.CommandFactory commandFactory)
    {
        string keyTip = commandFactory.KeyTip;

        if (string.IsNullOrEmpty(keyTip))
            return;

        if (SetKeyTip(control, keyTip))
            return;

        // Falls back to the key tip prefixed with 'I'; if that is also rejected, the control is
        // left without a key tip.
        SetKeyTip(control, "I" + keyTip);
        return;
    }

    private static bool SetSlideOutKeyTip(RibbonPanel panel, string keyTip)
    {
        try
        {
            panel.SlideOutKeyTip = keyTip;
            return true;
        }
        catch (COMException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns null when the command is unavailable, even though the declared return type is
    /// non-nullable.
    /// </summary>
    private CommandControl AddRibbonButton(CommandControls commandControls, string internalName, ButtonSize buttonSize)
    {
        var button = GetCommandButton(internalName);
        if (!button.CommandFactory.CommandIsAvailable)
            return null!;

        var buttonDefinition = button.ButtonDefinition;

        // add button to the ribbon panel
        var control = commandControls.AddButton(buttonDefinition, buttonSize == ButtonSize.Large);
            
        SetKeyTip(control, button.CommandFactory);
        SetupiLogicHighlightNew(control);

        return control;
    }

    private CommandControl? AddSlideoutButton(CommandControls slideout, string internalName, ButtonSize buttonSize)
    {
        var button = GetCommandButton(internalName);
        if (!button.CommandFactory.CommandIsAvailable)
            return null;

        var buttonDefinition = button.ButtonDefinition;

        // Prevent duplicate entries, which can otherwise occur due to how we initially add buttons and subsequently update the entire ribbon.
        var existing = GetControl(slideout, buttonDefinition.InternalName);
        if (existing is not null)
            return existing;

        // This can 'fail' as part of the normal flow of ribbon updates.
        CommandControl? control = null;
        try
        {
            control = slideout.AddButton(buttonDefinition, buttonSize == ButtonSize.Large);
            SetKeyTip(control, button.CommandFactory);
            SetupiLogicHighlightNew(control);
        }
        catch (COMException)
        {
            Debug.WriteLine($"Failed to add '{buttonDefinition.InternalName}' to the '{slideout.Parent.DisplayName}' slideout panel.");
        }

        return control;
    }

    /// <summary>
    /// This overload does not check for an existing button, so each call adds another slideout
    /// entry.
    /// </summary>
    private void AddSlideoutButton(RibbonPanel panel, string internalName, ButtonSize buttonSize)
    {
        var button = GetCommandButton(internalName);
        if (!button.CommandFactory.CommandIsAvailable)
            return;

        var buttonDefinition = button.ButtonDefinition;

        // add a slideout object
        var slideout = panel.SlideoutControls;
        var control = slideout.AddButton(buttonDefinition, buttonSize == ButtonSize.Large);
        SetKeyTip(control, button.CommandFactory);
    }

    private static IEnumerable<iLogicCmdUpdateInfo>? iLogicCmdUpdateInfos()
    {
        if (_iLogicCmdUpdateInfos is null)
        {
            try
            {
                // Any failure while loading or casting the resource is swallowed, and the
                // highlight-new setup is then skipped.
                if (System.Windows.Application.LoadComponent(new Uri("/Autodesk.iLogic;component/Resources/HighlightNew/iLogicCmdUpdateInfos.xaml", UriKind.RelativeOrAbsolute)) is ResourceDictionary dictionary)
                    _iLogicCmdUpdateInfos = dictionary["iLogicCmdUpdateInfos"] as IEnumerable<iLogicCmdUpdateInfo>;
            }
            catch (System.Exception) { }
        }
        return _iLogicCmdUpdateInfos;
    }

    /// <summary>
    /// Setup what version will identify this command control as new.
    /// </summary>
    /// <param name="control">The control to set up.</param>
    private void SetupiLogicHighlightNew(CommandControl control)
    {
        var infos = iLogicCmdUpdateInfos();
        if (infos is null)
            return;

        // SingleOrDefault throws if the resource lists the same internal name more than once.
        var commandInfo = iLogicCmdUpdateInfos()!.Where(x => x.InternalName == control.InternalName).SingleOrDefault();
        if (commandInfo is null)
            return;

        // Empty version strings leave the control's current values unchanged.
        if (!string.IsNullOrEmpty(commandInfo.CreatedVersion))
            control.ControlDefinition.IntroducedInVersion = commandInfo.CreatedVersion;

        if (!string.IsNullOrEmpty(commandInfo.UpdatedVersion))
            control.ControlDefinition.LastUpdatedVersion = commandInfo.UpdatedVersion;
    }
}
