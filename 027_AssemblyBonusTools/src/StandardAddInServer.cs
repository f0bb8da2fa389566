/*
 * Add-in server that Inventor creates through COM, registered by the Guid and ProgId attributes.
 * It holds the static application reference that the rest of the add-in reads through
 * InventorApplication, the toolbar button objects, and the event handlers that keep those buttons
 * placed and enabled. The reset handlers put each button on the add-in toolbar and attach that
 * toolbar to the assembly and weldment environments. The document, load-state, environment,
 * representation and undo/redo handlers recompute which buttons are enabled. Editing buttons
 * follow whether the active positional representation is the master, and the LinkLODs button
 * follows the lightweight and iAssembly status.
 */
using System;
using Inventor;
using SG = System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Resources = AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools;

/// <summary>
/// This is the primary AddIn Server class that implements the ApplicationAddInServer interface
/// that all Inventor AddIns are required to implement. The communication between Inventor and
/// the AddIn is via the methods on this interface.
/// </summary>
[SG.Guid("0BB5AE99-15A3-4b00-9731-210ED5A4E7B2")]
[SG.ProgId("AssemblyBonusTools.StandardAddInServer")]
public partial class StandardAddInServer : Inventor.ApplicationAddInServer
{
    /// <summary>
    /// COM activation through the ProgId requires this public parameterless constructor.
    /// </summary>
    public StandardAddInServer()
    {
    }

    #region "ApplicationAddInServer Members"

    // Inventor application object.
    private static Inventor.Application m_InventorApplication;

    /// <summary>
    /// This is static so that classes such as ASTBaseForm and SelectOccurrenceButton can reach the
    /// application without a server instance. It reads null until m_InventorApplication is
    /// assigned.
    /// </summary>
    internal static Inventor.Application InventorApplication
    {
        get { return m_InventorApplication; }
    }

    // Buttons
    private RenameBrowserNodesButton m_RenameBrowserNodesButton;
    private CreateComponentButton m_AddPartButton;
    private CreateComponentButton m_AddAssemblyButton;
    private SaveAndReplaceComponentButton m_SaveAndReplaceComponentButton;
    private GroundAndRootComponentButton m_GroundAndRootComponentButton;
    private DeriveComponentButton m_DeriveComponentButton;
    private PlaceAtComponentOriginButton m_PlaceAtCompOriginButton;
    private AlphaSortComponentsButton m_AlphaSortComponentsButton;
    private DOFAnalysisButton m_DOFAnalysisButton;
    private CreateSubstitutesButton m_CreateSubstitutes;
    private LinkLODsButton m_LinkLODs;
    private SaveAndReplaceAllComponentsButton m_SaveAndReplaceAllComponentsButton;

    // Event handlers
    private Inventor.UserInterfaceEvents m_UserInterfaceEvents;
    private Inventor.AssemblyEvents m_AssemblyEvents;
    private Inventor.ApplicationEvents m_AppEvents;
    private Inventor.RepresentationEvents m_RepresentationEvents;
    private Inventor.TransactionEvents m_TransactionEvents;

    // This property is provided to allow the AddIn to expose an API
    // of its own to other programs. Typically, this  would be done by
    // implementing the AddIn's API interface in a class and returning
    // that class object through this property.

    #endregion

    #region "UserInterfaceEvents"

    // add a button to CommandBars / environments
    private void UserInterfaceEvents_OnResetCommandBars(ObjectsEnumerator CommandBars, NameValueMap Context)
    {
        try
        {
            //For each CommandBar
            foreach (CommandBar CmdBar in CommandBars)
            {
                //Check to see if the InternalName is the internal name for the AssemblyTollbar
                if (CmdBar.InternalName == Resources.Resources.IDS_ASMTOOLSTOOLBAR)
                {
                    //Add the buttons

                    try {
                        // Each button is added with 0 as its position argument, and each call has
                        // its own try so that one failure does not keep the remaining buttons off
                        // the toolbar.
                        CmdBar.Controls.AddButton(m_RenameBrowserNodesButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_AddPartButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_AddAssemblyButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_SaveAndReplaceComponentButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_SaveAndReplaceAllComponentsButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_GroundAndRootComponentButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_DeriveComponentButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_PlaceAtCompOriginButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_AlphaSortComponentsButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_DOFAnalysisButton.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_CreateSubstitutes.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        CmdBar.Controls.AddButton(m_LinkLODs.ButtonDefinition, 0);
                    }
                    catch (Exception ex)
                    {
                    }

                    // Only the first command bar with the add-in toolbar's internal name receives
                    // the buttons.
                    break;
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// When Inventor resets environments, this attaches the add-in toolbar to the panel bar of the
    /// assembly or weldment environment; the | evaluates both name comparisons, and any error is
    /// swallowed.
    /// </summary>
    private void UserInterfaceEvents_OnResetEnvironments(ObjectsEnumerator Environments, NameValueMap Context)
    {
        try
        {
            //For each environment in the collection passed.
            foreach (Inventor.Environment env in Environments)
            {
                //Check whether the environment is the Assembly Environment.
                if (env.InternalName == Resources.Resources.IDS_ASSENV_INTERNALNAME | env.InternalName == Resources.Resources.IDS_WELENV_INTERNALNAME)
                {
                    //When the assembly environment is reset, add the IDS_ASMTOOLSTOOLBAR
                    //to the list of command bars being displayed.
                    env.PanelBar.CommandBarList.Add(m_InventorApplication.UserInterfaceManager.CommandBars[Resources.Resources.IDS_ASMTOOLSTOOLBAR]);

                    // The loop ends after the first match, so if both environments are in the
                    // list, only the first one listed gets the toolbar on that reset.
                    break;
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void UserInterfaceEvents_OnEnvironmentChange(Inventor.Environment Environment,
        EnvironmentStateEnum EnvironmentState,
        EventTimingEnum BeforeOrAfter,
        NameValueMap Context,
        ref HandlingCodeEnum HandlingCode)
    {
        try
        {
            //disable buttons if opening light weight assembly.

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Only the kAfter notification is acted on, once the new environment is in place.
                DisableInLWG(false);
            }
        }
        catch (Exception ex)
        {
        }
    }

    #endregion

    #region "Event Handlers"

    private void AppEvents_OnDocumentChange(Document DocumentObject, EventTimingEnum BeforeOrAfter,
        CommandTypesEnum ReasonsForChange, NameValueMap Context, ref HandlingCodeEnum HandlingCode)
    {
        try
        {
            // The cast throws when the edit object is not a Document, and the catch then leaves
            // the button states as they were.
            Document activeDoc = (Document)m_InventorApplication.ActiveEditObject;

            if (BeforeOrAfter == EventTimingEnum.kAfter && activeDoc != null && activeDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                // In the frame analysis environment, the LinkLODs button state is left untouched.
                if (InventorApplication.UserInterfaceManager.ActiveEnvironment.InternalName == "FrameAnalysisEnvironment")
                {
                    //Break from event since we are in the analysis environment
                    return;
                }

                EnableLinkModelStateCommand();
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void AssemblyEvents_OnLoadStateChange(_AssemblyDocument DocumentObject,
        DocumentLoadStateEnum NewLoadState, EventTimingEnum BeforeOrAfter, NameValueMap Context,
        ref HandlingCodeEnum HandlingCode)
    {
        try
        {
            // Only the after-notification of a change to the fully loaded state is handled.
            if(BeforeOrAfter==EventTimingEnum.kAfter && NewLoadState == DocumentLoadStateEnum.kFullyLoadedDocumentLoadState)
            {
                DisableInLWG(false);
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void RepEvents_OnActivatePositionalRepresentation(_AssemblyDocument DocumentObject,
        PositionalRepresentation Representation, EventTimingEnum BeforeOrAfter,
        NameValueMap Context, ref HandlingCodeEnum HandlingCode)
    {
        try
        {
            Document activeEditDocument = (Document)m_InventorApplication.ActiveEditObject;

            // The handler returns early unless the edit object is an assembly and the event's
            // assembly is not open lightweight, so lightweight documents keep their current button
            // states.
            if ((activeEditDocument == null || activeEditDocument.Type != ObjectTypeEnum.kAssemblyDocumentObject)
                || activeEditDocument.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject || ((AssemblyDocument)DocumentObject).IsOpenLightweight)
            {
                return;
            }

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                //buttons are enabled depending on the current representation master status
                // false no editing in positional representation
                // true editing possible in positional representation
                bool enabled = Representation.Master;

                // Eight editing buttons follow the Master flag, while rename, derive, DOF analysis
                // and LinkLODs are not changed here. For example, activating a non-master
                // positional representation disables add part, add assembly, both save-and-replace
                // buttons, ground-and-root, place-at-origin, alpha sort and create substitutes.
                m_AddPartButton.ButtonDefinition.Enabled = enabled;
                m_AddAssemblyButton.ButtonDefinition.Enabled = enabled;
                m_SaveAndReplaceComponentButton.ButtonDefinition.Enabled = enabled;
                m_SaveAndReplaceAllComponentsButton.ButtonDefinition.Enabled = enabled;
                m_GroundAndRootComponentButton.ButtonDefinition.Enabled = enabled;
                m_PlaceAtCompOriginButton.ButtonDefinition.Enabled = enabled;
                m_AlphaSortComponentsButton.ButtonDefinition.Enabled = enabled;
                m_CreateSubstitutes.ButtonDefinition.Enabled = enabled;
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void TranEvents_OnUndoRedo(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter,
            ref HandlingCodeEnum HandlingCode)
    {
        try
        {
            Document activeEditDocument = (Document)m_InventorApplication.ActiveEditObject;

            // The before phase and non-assembly edit objects are ignored, so the cast just below
            // only runs once the edit object is known to be an assembly.
            if (BeforeOrAfter != EventTimingEnum.kAfter || activeEditDocument == null || activeEditDocument.Type != ObjectTypeEnum.kAssemblyDocumentObject
                || activeEditDocument.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
            {
                return;
            }

            AssemblyDocument activeAssemblyDoc = (AssemblyDocument)m_InventorApplication.ActiveEditObject;

            // This reuses the representation handler with the active positional representation and
            // kAfter timing, so the editing buttons match the representation restored by the undo
            // or redo.
            RepEvents_OnActivatePositionalRepresentation(activeAssemblyDoc,
                activeAssemblyDoc.ComponentDefinition.RepresentationsManager.ActivePositionalRepresentation,
                BeforeOrAfter, Context, ref HandlingCode);

            //enable link model state button after undo or redo.
            this.EnableLinkModelStateCommand();
        }
        catch (Exception ex)
        {
        }
    }

    #endregion

    private void EnableLinkModelStateCommand()
    {
        try
        {
            // The cast throws for a non-assembly edit object, and the catch swallows it, leaving
            // the button unchanged. A null edit object returns below.
            AssemblyDocument asmDoc = (AssemblyDocument)m_InventorApplication.ActiveEditObject;

            if (asmDoc == null)
            {
                return;
            }

            bool isEnabled = !asmDoc.IsOpenLightweight;

            // && binds more loosely than |, so this reads as isEnabled && (factory | member). For
            // example, a fully open iAssembly member gives true && true, so the button is
            // disabled. A lightweight document skips the check because isEnabled is already false.
            if (isEnabled && asmDoc.ComponentDefinition.IsiAssemblyFactory | asmDoc.ComponentDefinition.IsiAssemblyMember)
            {
                //disable button for iAssembly factories and members
                isEnabled = false;
            }

            // Enabled is written only when its value actually changes.
            if (m_LinkLODs.ButtonDefinition.Enabled != isEnabled)
            {
                m_LinkLODs.ButtonDefinition.Enabled = isEnabled;
            }
        }
        catch (Exception ex)
        {
        }
    }

    #region "Automation Support"

    public dynamic Automation
    {
        get
        {
            // Returning null exposes no automation object to other programs.
            return null;
        }
    }

    /// <summary>
    /// This method is empty, so no command IDs are dispatched through it.
    /// </summary>
    public void ExecuteCommand(int CommandID)
    {
    }
    #endregion
}
