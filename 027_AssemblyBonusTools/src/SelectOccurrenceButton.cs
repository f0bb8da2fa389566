/*
 * Base for add-in buttons whose command acts on an assembly component occurrence that the user
 * picks. Pressing the button runs ButtonDefinition_OnExecute, which restarts StartCommand.
 * StartCommand first tries the current selection set; in single-select mode it runs ExecuteCommand
 * at once when a pre-selected occurrence passes IsValidSelection and
 * SelectedOccurrenceInEditTarget, and otherwise it enables interactive picking. Picks arrive
 * through ObjectSelected, which stores the occurrence in m_SelectedOccurrence before calling
 * ExecuteCommand and StopCommand. OnComponentPreSelected lets IsValidSelection reject occurrences
 * while the cursor hovers over them, and subclasses may override IsValidSelection to narrow what
 * can be chosen.
 */
using Inventor;
using System;
using System.Collections;
using System.Windows.Forms;
using Resources = AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools;

internal abstract class SelectOccurrenceButton : Button
{
    string m_StatusBarText;
    private Inventor.UserInputEvents m_UserInputEvents;
    protected ButtonDefinition m_CancelCmd;
    /// <summary>
    /// Both the pre-selection path and the interactive path set this just before ExecuteCommand, so
    /// it holds the occurrence the command acts on.
    /// </summary>
    protected ComponentOccurrence m_SelectedOccurrence;
    /// <summary>
    /// When true, pre-selected occurrences are not run straight away; instead they are highlighted
    /// again and the user keeps picking.
    /// </summary>
    private bool m_SupportMultiSelection;

    // overrides for the interaction events
    protected override Interaction m_Interaction
    {
        get { return base.m_Interaction; }

        // Synchronized locks the instance, so swapping the interaction and moving the handler
        // cannot interleave with another set.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            // A new delegate for the same instance method compares equal to the one added earlier,
            // so -= removes it from the old interaction. This keeps OnComponentPreSelected
            // attached only to the current interaction.
            var handler = new Interaction.ComponentPreSelectedEventHandler(OnComponentPreSelected);
            var currentInteraction = base.m_Interaction;

            if (currentInteraction != null)
            {
                currentInteraction.ComponentPreSelected -= handler;
            }

            base.m_Interaction = value;
            currentInteraction = base.m_Interaction;

            if (currentInteraction != null)
            {
                currentInteraction.ComponentPreSelected += handler;
            }
        }
    }

    public string StatusBarMessage
    {
        get { return m_StatusBarText; }
        set { m_StatusBarText = value; }
    }

    public SelectOccurrenceButton(string DisplayName, string InternalName, CommandTypesEnum CommandType, string ClientId,
                                    string Description = "", string Tooltip = "", string StandardIconName = null, string LargeIconName = null,
                                    ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode,
                                    bool SupportMutilSelection = false)
        : base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName,
            LargeIconName, ButtonDisplayType)
    {
        m_SupportMultiSelection = SupportMutilSelection;

        //create a command to cancel the selection.
        try
        {
            // Any exception in this block is swallowed, so the button is still constructed and
            // m_CancelCmd can stay null.
            ControlDefinitions cmdDefs = StandardAddInServer.InventorApplication.CommandManager.ControlDefinitions;

            //get the cancel command if it exists
            string strCancelCmd = Resources.Resources.IDS_CANCELCOMPOOCCSELECTION;
            m_CancelCmd = null;

            // ControlDefinitions is indexed from 1. The cancel command is looked up by internal
            // name so that every button instance reuses the one definition the first instance
            // created.
            for (int i = 1; i <= cmdDefs.Count; i++)
            {
                if (cmdDefs[i].InternalName == strCancelCmd)
                {
                    m_CancelCmd = (Inventor.ButtonDefinition)cmdDefs[i];
                    //one less loop by setting this value
                    i = cmdDefs.Count;
                }
            }

            //was the cancel command found
            if (m_CancelCmd == null)
            {
                //at this point we know there is not an existing CancelComponentSelection command
                m_CancelCmd = cmdDefs.AddButtonDefinition(Resources.Resources.IDS_CANCEL,
                    strCancelCmd,
                    Inventor.CommandTypesEnum.kQueryOnlyCmdType,
                    ClientId);

                m_CancelCmd.Enabled = true;
            }

            cmdDefs = null;
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// The default accepts every occurrence. Overrides filter the candidates for pre-selection,
    /// hover highlighting and picking. The ref parameter lets an override hand back a different
    /// occurrence, and StartCommand and ObjectSelected then use that one.
    /// </summary>
    protected virtual bool IsValidSelection(ref ComponentOccurrence componentOccurrence)
    {
        return true;
    }

    /// <summary>
    /// Overridden to execute before the actual command when the button is pressed.
    /// </summary>
    protected override void ButtonDefinition_OnExecute(Inventor.NameValueMap Context)
    {
        try
        {
            //check to see if the command is already running
            //when it is running the newly pressed button is the cancel button
            //we want to stop the previously running command
            if (m_CommandIsRunning == true)
            {
                // Pressing the button while its command runs stops the current run and starts a
                // fresh one, so a second press restarts selection instead of being ignored.
                StopCommand();
            }

            //start the new command
            StartCommand();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Start the component selection command and initialize the ActionStep
    /// </summary>
    protected override void StartCommand()
    {
        try
        {
            // The as cast yields null when the edit target is not a Document, which leads to the
            // no-assembly warning below.
            Document activeDoc = StandardAddInServer.InventorApplication.ActiveEditObject as Document;

            if (activeDoc != null && activeDoc.Type == ObjectTypeEnum.kAssemblyDocumentObject
                && activeDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                // base.StartCommand runs before any selection work, and the immediate-run path
                // below still finishes with StopCommand.
                base.StartCommand();

                ////try to get the pre-selected component to make a smoother UI
                ComponentOccurrence occ = this.GetPreSelectedComponentOccurrence();

                if ((occ != null) && IsValidSelection(ref occ))
                {
                    if (!m_SupportMultiSelection)
                    {
                        // This is the single-select shortcut: a valid pre-selected occurrence
                        // inside the edit target runs the command with no interactive pick.
                        if (SelectedOccurrenceInEditTarget(occ) == true)
                        {
                            m_SelectedOccurrence = occ;
                            ExecuteCommand();
                            StopCommand();
                        }
                        else
                        {
                            //0 = no button, 32 = stop sign, 48 = warning sign
                            DialogResult result = System.Windows.Forms.MessageBox.Show(
                                Resources.Resources.IDS_CANTPROSELCOMPO
                                + "\r\n" + Resources.Resources.IDS_MUSTACTIVE + "\r\n" + Resources.Resources.IDS_RETRYSEL,
                                Resources.Resources.IDS_ASMTOOLS,
                                MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Warning);

                            if (result == DialogResult.Retry)
                            {
                                StartSelection();
                            }
                            else
                            {
                                // On Cancel the button is only un-pressed, and no picking is
                                // enabled.
                                ButtonDefinition.Pressed = false;
                            }
                        }
                    }
                    else
                    {
                        StartSelection();
                        // Highlighting follows StartSelection, so the pre-selected occurrences are
                        // added to the select events of the selection just enabled.
                        HighlightPreSelections();
                    }
                }
                else
                {
                    StartSelection();

                    if (m_SupportMultiSelection)
                    {
                        HighlightPreSelections();
                    }
                }
            }
            else
            {
                //0 = no button, 32 = stop sign, 48 = warning sign
                System.Windows.Forms.MessageBox.Show(Resources.Resources.IDS_NOASMDOC, Resources.Resources.IDS_ASMTOOLS,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        catch (Exception ex)
        {
            // Any failure above ends here with a warning and the same text on the status bar. This
            // includes an exception rethrown by SelectedOccurrenceInEditTarget.
            System.Windows.Forms.MessageBox.Show(Resources.Resources.IDS_CANTSELCOMPO, Resources.Resources.IDS_ASMTOOLS,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            StandardAddInServer.InventorApplication.StatusBarText = Resources.Resources.IDS_CANTSELCOMPO;
        }
    }

    /// <summary>
    /// Lets the user pick an occurrence (several when the command allows it), with the command's status bar text.
    /// </summary>
    protected void StartSelection()
    {
        m_Interaction.EnableSelection(Interaction.SelectionType.SelCompOccurrence, m_StatusBarText, m_SupportMultiSelection);
    }

    /// <summary>
    /// Look for pre-selectec ComponentOccurrences, return null if no valid single selection
    /// </summary>
    protected ComponentOccurrence GetPreSelectedComponentOccurrence()
    {
        try
        {
            ComponentOccurrence preSelectedOcc = null;
            // The cast throws when the active document is not an assembly, and the catch then
            // returns null.
            AssemblyDocument activeDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveDocument;

            foreach (object currentObject in activeDoc.SelectSet)
            {
                //just handle the first
                if (currentObject is ComponentOccurrence || currentObject is ComponentOccurrenceProxy)
                {
                    ComponentOccurrence occ = (ComponentOccurrence)currentObject;

                    if (IsValidSelection(ref occ))
                    {
                        // In C#, continue inside this switch moves to the next foreach item and
                        // skips the break below, so virtual and weld occurrences never end the
                        // search. For example, a selection set of a face, a virtual component,
                        // part A and part B returns A.
                        switch (occ.Definition.Type)
                        {
                            case ObjectTypeEnum.kVirtualComponentDefinitionObject:
                            case ObjectTypeEnum.kWeldsComponentDefinitionObject:
                                continue;
                            default:
                                preSelectedOcc = occ;
                                break;
                        }

                        // The search stops at the first valid, non-virtual, non-weld occurrence,
                        // and any later selected occurrences are ignored.
                        break;
                    }
                }
            }

            return preSelectedOcc;
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Appends every selected occurrence or proxy except virtual and weld ones; unlike the single
    /// version, it does not call IsValidSelection. A null list returns at once. Any exception
    /// clears the list, so callers get either every match or an empty list.
    /// </summary>
    protected void GetPreSelectedComponentOccurrences(ref ArrayList PreSelObjects)
    {
        try
        {
            if (PreSelObjects == null)
            {
                return;
            }

            AssemblyDocument activeDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveDocument;

            foreach (object currentObject in activeDoc.SelectSet)
            {
                if (currentObject is ComponentOccurrence || currentObject is ComponentOccurrenceProxy)
                {
                    ComponentOccurrence occ = (ComponentOccurrence)currentObject;
                    switch (occ.Definition.Type)
                    {
                        case ObjectTypeEnum.kVirtualComponentDefinitionObject:
                        case ObjectTypeEnum.kWeldsComponentDefinitionObject:
                            continue;
                        default:
                            PreSelObjects.Add(currentObject);
                            break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            PreSelObjects.Clear();
        }
    }

    /// <summary>
    /// When we support multiple selection maintain the pre select hilite.
    /// </summary>
    private void HighlightPreSelections()
    {
        ArrayList PreSelComponents = new ArrayList();

        GetPreSelectedComponentOccurrences(ref PreSelComponents);

        // Nothing is highlighted when the selection set held no qualifying occurrence.
        if (PreSelComponents != null && PreSelComponents.Count > 0)
        {
            Inventor.SelectEvents selectEvents = null;
            m_Interaction.GetSelectEvents(ref selectEvents);

            foreach (object obj in PreSelComponents)
            {
                selectEvents.AddToSelectedEntities(obj);
            }
        }
    }

    /// <summary>
    /// Called by Inventor when the user selects a component in the assembly
    /// </summary>
    /// <param name="SelObject"></param>
    protected void OnComponentPreSelected(ComponentOccurrence SelObject, ref bool isValid)
    {
        try
        {
            // The result decides whether the hovered occurrence may be pre-selected. If
            // IsValidSelection throws, isValid keeps the value Inventor passed in.
            isValid = IsValidSelection(ref SelObject);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Called by Inventor when the user selects an object.
    /// </summary>
    protected override void ObjectSelected(object SelObject)
    {
        try

        {
            if (SelObject != null)
            {
                // A selected object that is not an occurrence makes this cast throw, and the catch
                // turns that into a warning.
                ComponentOccurrence occ = (ComponentOccurrence)SelObject;
                // The edit-target check runs first and short-circuits, so IsValidSelection only
                // sees occurrences that lie in the edit target.
                if (SelectedOccurrenceInEditTarget(occ) && IsValidSelection(ref occ))
                {
                    m_SelectedOccurrence = occ;
                    ExecuteCommand();
                    StopCommand();
                }
                else
                {
                    //0 = no button, 32 = stop sign, 48 = warning sign
                    DialogResult result = System.Windows.Forms.MessageBox.Show(
                        Resources.Resources.IDS_CANTPROSELCOMPO + "\r\n" + Resources.Resources.IDS_MUSTACTIVE + "\r\n" + Resources.Resources.IDS_RETRYSEL,
                        Resources.Resources.IDS_ASMTOOLS,
                        MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    // Retry leaves the command running, so the next pick comes back through this
                    // method; only Cancel stops the command.
                    if (result == DialogResult.Cancel)
                    {
                        StopCommand();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(Resources.Resources.IDS_CANTPROSELCOMPO, Resources.Resources.IDS_ASMTOOLS,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            StandardAddInServer.InventorApplication.StatusBarText = Resources.Resources.IDS_CANTPROSELCOMPO;
        }
    }

    /// <summary>
    /// Check if a selected ComponentOccurrence is in the edit target
    /// </summary>
    /// <returns></returns>
    protected bool SelectedOccurrenceInEditTarget(ComponentOccurrence ComponentOccurrence)
    {
        try
        {
            // Ok starts as true, so when no in-place edit is active (ActiveOccurrence is null)
            // every occurrence counts as being in the edit target.
            bool Ok = true;
            Inventor.Application invApp = StandardAddInServer.InventorApplication;

            {
                if ((((AssemblyDocument)invApp.ActiveDocument).ComponentDefinition.ActiveOccurrence != null) == true) {
                    switch (ComponentOccurrence.Type) {
                        case ObjectTypeEnum.kComponentOccurrenceProxyObject: {
                                // must find the Definition in active parent path
                                AssemblyDocument activeAssembly = (AssemblyDocument)invApp.ActiveEditObject;
                                // A proxy is accepted only if one of its ancestors has the edit
                                // assembly's definition. For example, while subassembly S is
                                // edited in place inside T, a part picked inside S has S's
                                // occurrence in its parent chain, so Ok is true. A part of another
                                // subassembly walks up to null, so Ok is false.
                                ComponentOccurrence compOcc = ComponentOccurrence.ParentOccurrence;
                                while (compOcc != null) {
                                    if (compOcc.Definition == activeAssembly.ComponentDefinition) {
                                        break;
                                    }
                                    compOcc = compOcc.ParentOccurrence;
                                }

                                Ok = compOcc != null;
                            }
                            break;
                        case ObjectTypeEnum.kComponentOccurrenceObject:
                            // While an in-place edit is active, objects of plain occurrence type
                            // are rejected; other object types leave Ok true.
                            Ok = false;
                            break;
                    }
                }
            }

            return Ok;
        }

        catch (Exception ex)
        {
            // The exception is rethrown so that the callers' catch blocks report the failure
            // instead of reading it as false.
            throw;
        }
    }
}
