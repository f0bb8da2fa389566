/*
 * Sets up and tears down the assembly tools add-in. Activate builds the twelve button objects from
 * resource strings and images, subscribes to interface, document, load-state, representation and
 * undo/redo events, and on first load creates one toolbar holding every button. Buttons rebuilds
 * an array from the button fields each time it is read, so the loops in Activate, Deactivate and
 * DisableInLWG all see the same twelve objects. Deactivate detaches exactly the eight
 * subscriptions Activate made and disposes each button. DisableInLWG turns the buttons on or off
 * together, with the link model state button settled last.
 */
using System;
using Inventor;
using Resources = AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools;

/// <summary>
/// The add-in's start and end: the twelve buttons (each with its button and change definitions), the assembly tools
/// toolbar in the assembly and weldment environments, and the handlers that keep the buttons' states.
/// </summary>
public partial class StandardAddInServer
{
    /// <summary>
    /// A new array on every read, built from the current fields: read before Activate has run, it
    /// holds nulls. Its order is the order the toolbar loop adds buttons in.
    /// </summary>
    private Button[] Buttons => new Button[]
    {
        m_RenameBrowserNodesButton, m_AddPartButton, m_AddAssemblyButton, m_SaveAndReplaceComponentButton,
        m_SaveAndReplaceAllComponentsButton, m_GroundAndRootComponentButton, m_DeriveComponentButton, m_PlaceAtCompOriginButton,
        m_AlphaSortComponentsButton, m_DOFAnalysisButton, m_CreateSubstitutes, m_LinkLODs,
    };

    public void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime)
    {
        m_InventorApplication = AddInSiteObject.Application;
        // The add-in's GUID in braces and upper case; every button and the toolbar are created
        // under this client id.
        string clientId = "{" + GetType().GUID.ToString().ToUpperInvariant() + "}";
        // Eight buttons are shape-edit commands; rename nodes, alphabetic sort and link model
        // states are non-shape-edit, and the degree-of-freedom analysis is query only.
        const CommandTypesEnum edit = CommandTypesEnum.kShapeEditCmdType;

        // Each constructor gets its display name, command name, command type and client id, then a
        // description, the display name again, and the same image resource twice.
        m_RenameBrowserNodesButton = new RenameBrowserNodesButton(Resources.Resources.IDS_RENNODES_DISPNAME, Resources.Resources.IDS_RENNODES_CMD, CommandTypesEnum.kNonShapeEditCmdType, clientId,
            Resources.Resources.IDS_RENNODES_DISC, Resources.Resources.IDS_RENNODES_DISPNAME, Resources.Resources.IDS_IMG_RENBRONODES, Resources.Resources.IDS_IMG_RENBRONODES);
        // The two create component buttons share one class and differ only in the component type
        // passed: part here, assembly next.
        m_AddPartButton = new CreateComponentButton(Resources.Resources.IDS_ADDPARTS_DISPNAME, Resources.Resources.IDS_ADDPART_CMD, edit, clientId, AssemblyToolsUtil.ComponentType.PartComponent,
            Resources.Resources.IDS_ADDPARTS_DISC, Resources.Resources.IDS_ADDPARTS_DISPNAME, Resources.Resources.IDS_IMG_ADDPART, Resources.Resources.IDS_IMG_ADDPART);
        m_AddAssemblyButton = new CreateComponentButton(Resources.Resources.IDS_ADDASM_DISPNAME, Resources.Resources.IDS_ADDASM_CMD, edit, clientId, AssemblyToolsUtil.ComponentType.AssemblyComponent,
            Resources.Resources.IDS_ADDASM_DISC, Resources.Resources.IDS_ADDASM_DISPNAME, Resources.Resources.IDS_IMG_ADDASM, Resources.Resources.IDS_IMG_ADDASM);
        m_SaveAndReplaceComponentButton = new SaveAndReplaceComponentButton(Resources.Resources.IDS_SAVEREPLACE_DISPNAME, Resources.Resources.IDS_SAVEREPLACE_CMD, edit, clientId,
            Resources.Resources.IDS_SAVEREPLACE_DISC, Resources.Resources.IDS_SAVEREPLACE_DISPNAME, Resources.Resources.IDS_IMG_SAVEREPLACE, Resources.Resources.IDS_IMG_SAVEREPLACE);
        m_SaveAndReplaceAllComponentsButton = new SaveAndReplaceAllComponentsButton(Resources.Resources.IDS_SAVEREPLACEALL_DISPNAME, Resources.Resources.IDS_SAVEREPLACEALL_CMD, edit, clientId,
            Resources.Resources.IDS_SAVEREPLACEALL_DISC, Resources.Resources.IDS_SAVEREPLACEALL_DISPNAME, Resources.Resources.IDS_IMG_SAVEREPLACEALL, Resources.Resources.IDS_IMG_SAVEREPLACEALL);
        m_GroundAndRootComponentButton = new GroundAndRootComponentButton(Resources.Resources.IDS_GROUNDROOT_DISPNAME, Resources.Resources.IDS_GROUNDROOT_CMD, edit, clientId,
            Resources.Resources.IDS_GROUNDROOT_DISC, Resources.Resources.IDS_GROUNDROOT_DISPNAME, Resources.Resources.IDS_IMG_GROUNDROOT, Resources.Resources.IDS_IMG_GROUNDROOT);
        m_DeriveComponentButton = new DeriveComponentButton(Resources.Resources.IDS_COMPODERIVE_DISPNAME, Resources.Resources.IDS_COMPODERIVE_CMD, edit, clientId,
            Resources.Resources.IDS_COMPODERIVE_DISC, Resources.Resources.IDS_COMPODERIVE_DISPNAME, Resources.Resources.IDS_IMG_DERIVECOMPO, Resources.Resources.IDS_IMG_DERIVECOMPO);
        m_PlaceAtCompOriginButton = new PlaceAtComponentOriginButton(Resources.Resources.IDS_PLACECOMPOORI_DISPNAME, Resources.Resources.IDS_PLACECOMPOORI_CMD, edit, clientId,
            Resources.Resources.IDS_PLACECOMPOORI_DISC, Resources.Resources.IDS_PLACECOMPOORI_DISPNAME, Resources.Resources.IDS_IMG_PLACECOMPOORI, Resources.Resources.IDS_IMG_PLACECOMPOORI);
        m_AlphaSortComponentsButton = new AlphaSortComponentsButton(Resources.Resources.IDS_ALPHASORT_DISPNAME, Resources.Resources.IDS_ALPHASORT_CMD, CommandTypesEnum.kNonShapeEditCmdType, clientId,
            Resources.Resources.IDS_ALPHASORT_DISC, Resources.Resources.IDS_ALPHASORT_DISPNAME, Resources.Resources.IDS_IMG_ALPHASORT, Resources.Resources.IDS_IMG_ALPHASORT);
        m_DOFAnalysisButton = new DOFAnalysisButton(Resources.Resources.IDS_DOFANALYSIS_DISPNAME, Resources.Resources.IDS_DOFANALYSIS_CMD, CommandTypesEnum.kQueryOnlyCmdType, clientId,
            Resources.Resources.IDS_DOFANALYSIS_DISC, Resources.Resources.IDS_DOFANALYSIS_DISPNAME, Resources.Resources.IDS_IMG_DOFANALYSIS, Resources.Resources.IDS_IMG_DOFANALYSIS);
        m_CreateSubstitutes = new CreateSubstitutesButton(Resources.Resources.IDS_CRESUB_DISPNAME, Resources.Resources.IDS_CRESUB_CMD, edit, clientId,
            Resources.Resources.IDS_CRESUB_DISC, Resources.Resources.IDS_CRESUB_DISPNAME, Resources.Resources.IDS_IMG_CRESUB_16, Resources.Resources.IDS_IMG_CRESUB_16);
        m_LinkLODs = new LinkLODsButton(Resources.Resources.IDS_LINKLODS_DISPNAME, Resources.Resources.IDS_LINKLODS_CMD, CommandTypesEnum.kNonShapeEditCmdType, clientId,
            Resources.Resources.IDS_LINKLODS_DISC, Resources.Resources.IDS_LINKLODS_DISPNAME, Resources.Resources.IDS_IMG_LINKLODS, Resources.Resources.IDS_IMG_LINKLODS);

        // Each events object is kept in a field so Deactivate detaches from the same object it
        // subscribed to.
        UserInterfaceManager uiManager = m_InventorApplication.UserInterfaceManager;
        m_UserInterfaceEvents = uiManager.UserInterfaceEvents;
        m_UserInterfaceEvents.OnResetCommandBars += UserInterfaceEvents_OnResetCommandBars;
        m_UserInterfaceEvents.OnResetEnvironments += UserInterfaceEvents_OnResetEnvironments;
        m_UserInterfaceEvents.OnEnvironmentChange += UserInterfaceEvents_OnEnvironmentChange;
        m_AppEvents = m_InventorApplication.ApplicationEvents;
        m_AppEvents.OnDocumentChange += AppEvents_OnDocumentChange;
        m_AssemblyEvents = m_InventorApplication.AssemblyEvents;
        m_AssemblyEvents.OnLoadStateChange += AssemblyEvents_OnLoadStateChange;
        m_RepresentationEvents = m_InventorApplication.RepresentationEvents;
        m_RepresentationEvents.OnActivatePositionalRepresentation += RepEvents_OnActivatePositionalRepresentation;
        m_TransactionEvents = m_InventorApplication.TransactionManager.TransactionEvents;
        // Undo and redo share one handler.
        m_TransactionEvents.OnUndo += TranEvents_OnUndoRedo;
        m_TransactionEvents.OnRedo += TranEvents_OnUndoRedo;

        if (FirstTime)
        {
            // The toolbar is made once; on later starts the host keeps it, and a reset fills it again through
            // OnResetCommandBars. Each button goes in at index 0, as the reset does.
            CommandBar toolbar = uiManager.CommandBars.Add(Resources.Resources.IDS_ASMTOOLS, Resources.Resources.IDS_ASMTOOLSTOOLBAR, CommandBarTypeEnum.kRegularCommandBar, clientId);
            foreach (Button button in Buttons)
            {
                toolbar.Controls.AddButton(button.ButtonDefinition, 0);
            }
            // The same toolbar object is added to both the assembly and the weldment environment,
            // looked up by their internal names.
            uiManager.Environments[Resources.Resources.IDS_ASSENV_INTERNALNAME].PanelBar.CommandBarList.Add(toolbar);
            uiManager.Environments[Resources.Resources.IDS_WELENV_INTERNALNAME].PanelBar.CommandBarList.Add(toolbar);
        }
    }

    /// <summary>
    /// Mirrors Activate: the same eight handlers are removed before the buttons are disposed.
    /// </summary>
    public void Deactivate()
    {
        m_UserInterfaceEvents.OnResetCommandBars -= UserInterfaceEvents_OnResetCommandBars;
        m_UserInterfaceEvents.OnResetEnvironments -= UserInterfaceEvents_OnResetEnvironments;
        m_UserInterfaceEvents.OnEnvironmentChange -= UserInterfaceEvents_OnEnvironmentChange;
        m_AppEvents.OnDocumentChange -= AppEvents_OnDocumentChange;
        m_AssemblyEvents.OnLoadStateChange -= AssemblyEvents_OnLoadStateChange;
        m_RepresentationEvents.OnActivatePositionalRepresentation -= RepEvents_OnActivatePositionalRepresentation;
        m_TransactionEvents.OnUndo -= TranEvents_OnUndoRedo;
        m_TransactionEvents.OnRedo -= TranEvents_OnUndoRedo;
        // Runs while the button fields are still set, since Buttons reads them; the fields
        // themselves are not cleared.
        foreach (Button button in Buttons)
        {
            button.Dispose();
        }
        // Cleared after everything that might use the application object has been undone.
        m_InventorApplication = null;
    }

    /// <summary>
    /// The buttons are off while the assembly being edited is open lightweight (or when bDisable asks for it), on
    /// otherwise; the link model state button then follows its own rule.
    /// </summary>
    private void DisableInLWG(bool bDisable)
    {
        try
        {
            // A part, a drawing or no active edit object gives false. For example, bDisable false
            // with a lightweight assembly being edited sets every button to disabled; a fully
            // loaded assembly enables them all.
            bool lightweight = m_InventorApplication.ActiveEditObject is AssemblyDocument asmDoc && asmDoc.IsOpenLightweight;
            foreach (Button button in Buttons)
            {
                button.ButtonDefinition.Enabled = !(bDisable || lightweight);
            }
            // Called after the loop so that its setting for the link model state button is the one
            // that stays.
            EnableLinkModelStateCommand();
        }
        catch (Exception ex)
        {
        }
    }
}
