/*
 * Runs one host interaction for picking component occurrences in the active assembly. The
 * constructor creates the interaction events object. EnableSelection then calls
 * InitializeSelectInteraction, sets the leaf-occurrence filter, single or multi select and an
 * optional status text, and records the selection type. The private SelectEvents_ and
 * InteractionEvents_ handlers turn host callbacks into this class's own events.
 * ComponentPreSelected lets listeners veto highlighting, ObjectSelected passes on the first picked
 * entity, and the remaining events pass their arguments through. Occurrences whose definition type
 * is in the filter list are never highlighted. The selection handlers act only in
 * SelCompOccurrence mode, except that an empty pick raises ObjectSelected with null in any mode.
 */
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace AssemblyBonusTools;

internal partial class Interaction
{
    /// <summary>
    /// Decides whether the selection handlers act; None, set by the constructor, makes them ignore
    /// pre-selection and unselection.
    /// </summary>
    public enum SelectionType
    {
        None,
        SelCompOccurrence
    }

    public delegate void ObjectSelectedEventHandler(object SelObject);

    /// <summary>
    /// A listener sets isValid to false to cancel pre-selection of the hovered occurrence; the
    /// handler passes it in as true.
    /// </summary>
    public delegate void ComponentPreSelectedEventHandler(ComponentOccurrence SelObject, ref bool isValid);

    public delegate void ObjectUnSelectedEventHandler(ObjectsEnumerator UnSelectedEntities);

    public delegate void InteractionTerminatedEventHandler();

    /// <summary>
    /// handlingCode is passed by reference so a listener can set how the host handles the help
    /// request.
    /// </summary>
    public delegate void InteractionOnHelpEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode);

    /// <summary>
    /// Created by the constructor; EnableSelection configures its SelectEvents, and
    /// DisableSelection turns them off.
    /// </summary>
    private InteractionEvents m_InteractionEvents;

    /// <summary>
    /// Returned through GetSelectEvents.
    /// </summary>
    private SelectEvents m_SelectEvents;

    private SelectionType m_SelectionType;

    /// <summary>
    /// Definition object types whose occurrences are refused during pre-selection;
    /// AddFilterCompType keeps it free of duplicates.
    /// </summary>
    private ArrayList m_filterCompType;

    /// <summary>
    /// Backing delegates for the events below; each handler copies its field to a local before
    /// invoking, so an unsubscribe on another thread cannot null it between the check and the call.
    /// </summary>
    private ComponentPreSelectedEventHandler ComponentPreSelectedEvent;

    private ObjectSelectedEventHandler ObjectSelectedEvent;

    private ObjectUnSelectedEventHandler ObjectUnSelectedEvent;

    private InteractionTerminatedEventHandler InteractionTerminatedEvent;

    private InteractionOnHelpEventHandler InteractionOnHelpEvent;

    /// <summary>
    /// Raised for each hovered occurrence that the filter list has not already rejected.
    /// </summary>
    public event ComponentPreSelectedEventHandler ComponentPreSelected
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            ComponentPreSelectedEventHandler componentPreSelectedEventHandler = ComponentPreSelectedEvent;
            ComponentPreSelectedEventHandler componentPreSelectedEventHandler2;
            do
            {
                componentPreSelectedEventHandler2 = componentPreSelectedEventHandler;
                ComponentPreSelectedEventHandler value2 = (ComponentPreSelectedEventHandler)Delegate.Combine(componentPreSelectedEventHandler2, value);
                // Compare-and-swap: the combined delegate is stored only if the field still holds
                // the value read at the start of the pass; otherwise the loop rereads and retries,
                // so concurrent subscriptions are not lost.
                componentPreSelectedEventHandler = Interlocked.CompareExchange(ref ComponentPreSelectedEvent, value2, componentPreSelectedEventHandler2);
            }
            while ((object)componentPreSelectedEventHandler != componentPreSelectedEventHandler2);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            ComponentPreSelectedEventHandler componentPreSelectedEventHandler = ComponentPreSelectedEvent;
            ComponentPreSelectedEventHandler componentPreSelectedEventHandler2;
            do
            {
                componentPreSelectedEventHandler2 = componentPreSelectedEventHandler;
                // Delegate.Remove yields null once the last handler is removed, which the invoke
                // sites treat as having no listeners.
                ComponentPreSelectedEventHandler value2 = (ComponentPreSelectedEventHandler)Delegate.Remove(componentPreSelectedEventHandler2, value);
                componentPreSelectedEventHandler = Interlocked.CompareExchange(ref ComponentPreSelectedEvent, value2, componentPreSelectedEventHandler2);
            }
            while ((object)componentPreSelectedEventHandler != componentPreSelectedEventHandler2);
        }
    }

    /// <summary>
    /// Raised from SelectEvents_OnSelect with the first picked entity, or with null for an empty
    /// pick.
    /// </summary>
    public event ObjectSelectedEventHandler ObjectSelected
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            ObjectSelectedEventHandler objectSelectedEventHandler = ObjectSelectedEvent;
            ObjectSelectedEventHandler objectSelectedEventHandler2;
            do
            {
                objectSelectedEventHandler2 = objectSelectedEventHandler;
                ObjectSelectedEventHandler value2 = (ObjectSelectedEventHandler)Delegate.Combine(objectSelectedEventHandler2, value);
                objectSelectedEventHandler = Interlocked.CompareExchange(ref ObjectSelectedEvent, value2, objectSelectedEventHandler2);
            }
            while ((object)objectSelectedEventHandler != objectSelectedEventHandler2);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            ObjectSelectedEventHandler objectSelectedEventHandler = ObjectSelectedEvent;
            ObjectSelectedEventHandler objectSelectedEventHandler2;
            do
            {
                objectSelectedEventHandler2 = objectSelectedEventHandler;
                ObjectSelectedEventHandler value2 = (ObjectSelectedEventHandler)Delegate.Remove(objectSelectedEventHandler2, value);
                objectSelectedEventHandler = Interlocked.CompareExchange(ref ObjectSelectedEvent, value2, objectSelectedEventHandler2);
            }
            while ((object)objectSelectedEventHandler != objectSelectedEventHandler2);
        }
    }

    /// <summary>
    /// Raised from SelectEvents_OnUnSelect with the unselected entities, only in SelCompOccurrence
    /// mode.
    /// </summary>
    public event ObjectUnSelectedEventHandler ObjectUnSelected
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            ObjectUnSelectedEventHandler objectUnSelectedEventHandler = ObjectUnSelectedEvent;
            ObjectUnSelectedEventHandler objectUnSelectedEventHandler2;
            do
            {
                objectUnSelectedEventHandler2 = objectUnSelectedEventHandler;
                ObjectUnSelectedEventHandler value2 = (ObjectUnSelectedEventHandler)Delegate.Combine(objectUnSelectedEventHandler2, value);
                objectUnSelectedEventHandler = Interlocked.CompareExchange(ref ObjectUnSelectedEvent, value2, objectUnSelectedEventHandler2);
            }
            while ((object)objectUnSelectedEventHandler != objectUnSelectedEventHandler2);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            ObjectUnSelectedEventHandler objectUnSelectedEventHandler = ObjectUnSelectedEvent;
            ObjectUnSelectedEventHandler objectUnSelectedEventHandler2;
            do
            {
                objectUnSelectedEventHandler2 = objectUnSelectedEventHandler;
                ObjectUnSelectedEventHandler value2 = (ObjectUnSelectedEventHandler)Delegate.Remove(objectUnSelectedEventHandler2, value);
                objectUnSelectedEventHandler = Interlocked.CompareExchange(ref ObjectUnSelectedEvent, value2, objectUnSelectedEventHandler2);
            }
            while ((object)objectUnSelectedEventHandler != objectUnSelectedEventHandler2);
        }
    }

    /// <summary>
    /// Raised from InteractionEvents_OnTerminate when the host ends the interaction.
    /// </summary>
    public event InteractionTerminatedEventHandler InteractionTerminated
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            InteractionTerminatedEventHandler interactionTerminatedEventHandler = InteractionTerminatedEvent;
            InteractionTerminatedEventHandler interactionTerminatedEventHandler2;
            do
            {
                interactionTerminatedEventHandler2 = interactionTerminatedEventHandler;
                InteractionTerminatedEventHandler value2 = (InteractionTerminatedEventHandler)Delegate.Combine(interactionTerminatedEventHandler2, value);
                interactionTerminatedEventHandler = Interlocked.CompareExchange(ref InteractionTerminatedEvent, value2, interactionTerminatedEventHandler2);
            }
            while ((object)interactionTerminatedEventHandler != interactionTerminatedEventHandler2);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            InteractionTerminatedEventHandler interactionTerminatedEventHandler = InteractionTerminatedEvent;
            InteractionTerminatedEventHandler interactionTerminatedEventHandler2;
            do
            {
                interactionTerminatedEventHandler2 = interactionTerminatedEventHandler;
                InteractionTerminatedEventHandler value2 = (InteractionTerminatedEventHandler)Delegate.Remove(interactionTerminatedEventHandler2, value);
                interactionTerminatedEventHandler = Interlocked.CompareExchange(ref InteractionTerminatedEvent, value2, interactionTerminatedEventHandler2);
            }
            while ((object)interactionTerminatedEventHandler != interactionTerminatedEventHandler2);
        }
    }

    /// <summary>
    /// Raised from InteractionEvents_OnHelp; listeners may change handlingCode.
    /// </summary>
    public event InteractionOnHelpEventHandler InteractionOnHelp
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            InteractionOnHelpEventHandler interactionOnHelpEventHandler = InteractionOnHelpEvent;
            InteractionOnHelpEventHandler interactionOnHelpEventHandler2;
            do
            {
                interactionOnHelpEventHandler2 = interactionOnHelpEventHandler;
                InteractionOnHelpEventHandler value2 = (InteractionOnHelpEventHandler)Delegate.Combine(interactionOnHelpEventHandler2, value);
                interactionOnHelpEventHandler = Interlocked.CompareExchange(ref InteractionOnHelpEvent, value2, interactionOnHelpEventHandler2);
            }
            while ((object)interactionOnHelpEventHandler != interactionOnHelpEventHandler2);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            InteractionOnHelpEventHandler interactionOnHelpEventHandler = InteractionOnHelpEvent;
            InteractionOnHelpEventHandler interactionOnHelpEventHandler2;
            do
            {
                interactionOnHelpEventHandler2 = interactionOnHelpEventHandler;
                InteractionOnHelpEventHandler value2 = (InteractionOnHelpEventHandler)Delegate.Remove(interactionOnHelpEventHandler2, value);
                interactionOnHelpEventHandler = Interlocked.CompareExchange(ref InteractionOnHelpEvent, value2, interactionOnHelpEventHandler2);
            }
            while ((object)interactionOnHelpEventHandler != interactionOnHelpEventHandler2);
        }
    }

    public Interaction(string strInternalName)
    {
        // Created before the try so the filter list exists even though any failure below is
        // rethrown.
        m_filterCompType = new ArrayList();
        try
        {
            // Any failure here is rethrown, so a constructed object always has non-null
            // interaction events.
            m_InteractionEvents = StandardAddInServer.InventorApplication.CommandManager.CreateInteractionEvents();
            m_InteractionEvents.Name = strInternalName;
            m_SelectionType = SelectionType.None;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            throw;
        }
    }

    public void DisableSelection()
    {
        // Only turns picking off; the filters, the filter list and m_SelectionType stay as they
        // were.
        m_InteractionEvents.SelectEvents.Enabled = false;
    }

    public void AddFilterCompType(ObjectTypeEnum ObjType)
    {
        // Adding a type that is already listed has no effect.
        if (!ExitsInFilterList(ObjType))
        {
            m_filterCompType.Add(ObjType);
        }
    }

    private bool ExitsInFilterList(ObjectTypeEnum ObjType)
    {
        bool result = false;
        // ArrayList.IndexOf compares with Equals, so two boxed values of the same enum member
        // match.
        if (m_filterCompType.IndexOf(ObjType) != -1)
        {
            result = true;
        }
        return result;
    }

    public void EnableSelection(SelectionType SelectionType, string StatusBarText = "", bool MultiSelectEnabled = false)
    {
        try
        {
            InitializeSelectInteraction();
            // The active document must be an assembly; otherwise the cast throws, and the
            // exception is rethrown to the caller.
            ComponentOccurrence activeOccurrence = ((AssemblyDocument)StandardAddInServer.InventorApplication.ActiveDocument).ComponentDefinition.ActiveOccurrence;
            SelectEvents selectEvents = m_InteractionEvents.SelectEvents;
            if (SelectionType == SelectionType.SelCompOccurrence)
            {
                // Multi-select is simply the inverse of single select, and the leaf filter limits
                // picks to leaf occurrences.
                selectEvents.SingleSelectEnabled = !MultiSelectEnabled;
                selectEvents.AddSelectionFilter(SelectionFilterEnum.kAssemblyLeafOccurrenceFilter);
            }
            if (activeOccurrence != null)
            {
                // When the assembly has an active occurrence, picks are limited to that
                // occurrence.
                selectEvents.RestrictSelectionToOccurrence = activeOccurrence;
            }
            selectEvents = null;
            // Recorded only after the setup above succeeds; if setup throws, the previous
            // selection type stays.
            m_SelectionType = SelectionType;
            // An empty StatusBarText leaves the interaction's current text unchanged.
            if (Operators.CompareString(StatusBarText, "", false) != 0)
            {
                m_InteractionEvents.StatusBarText = StatusBarText;
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            throw;
        }
    }

    private void SelectEvents_OnSelect(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, Inventor.View View)
    {
        try
        {
            // A null or empty enumerator raises ObjectSelected with null.
            if (JustSelectedEntities != null && JustSelectedEntities.Count > 0)
            {
                if (m_SelectionType == SelectionType.SelCompOccurrence)
                {
                    // The host's entity collection is indexed from 1, so this is the first picked
                    // entity; with multi-select, only that one is reported.
                    object oSelObject = JustSelectedEntities[1];
                    ObjectSelectedEventHandler objectSelectedEvent = this.ObjectSelectedEvent;
                    objectSelectedEvent?.Invoke(RuntimeHelpers.GetObjectValue(oSelObject));
                }
            }
            else
            {
                ObjectSelectedEventHandler objectSelectedEvent2 = this.ObjectSelectedEvent;
                objectSelectedEvent2?.Invoke(null);
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            // Any failure while handling a pick is shown to the user in a message box instead of
            // reaching the host.
            MessageBox.Show(My.Resources.Resources.IDS_CANTGETCOMPO, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            ProjectData.ClearProjectError();
        }
    }

    private void SelectEvents_OnPreSelect(ref object PreSelectEntity, ref bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, Inventor.View View)
    {
        if (m_SelectionType != SelectionType.SelCompOccurrence)
        {
            return;
        }
        ComponentOccurrence componentOccurrence = (ComponentOccurrence)PreSelectEntity;
        if (componentOccurrence != null)
        {
            // Filtered definition types are rejected before any listener is asked: clearing
            // PreSelectEntity and DoHighlight stops the host from highlighting the occurrence.
            if (ExitsInFilterList(componentOccurrence.Definition.Type))
            {
                DoHighlight = false;
                PreSelectEntity = null;
                return;
            }
            // Starts as valid; because it is passed by ref, each listener sees the answer left by
            // earlier ones, and a final false rejects the occurrence.
            bool isValid = true;
            ComponentPreSelectedEventHandler componentPreSelectedEvent = this.ComponentPreSelectedEvent;
            componentPreSelectedEvent?.Invoke(componentOccurrence, ref isValid);
            if (!isValid)
            {
                DoHighlight = false;
                PreSelectEntity = null;
            }
        }
    }

    private void SelectEvents_OnUnSelect(ObjectsEnumerator UnSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, Inventor.View View)
    {
        if (m_SelectionType == SelectionType.SelCompOccurrence)
        {
            ObjectUnSelectedEventHandler objectUnSelectedEvent = this.ObjectUnSelectedEvent;
            // The entities are passed on unchanged; in other modes this handler does nothing.
            objectUnSelectedEvent?.Invoke(UnSelectedEntities);
        }
    }

    private void InteractionEvents_OnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode)
    {
        try
        {
            InteractionOnHelpEventHandler interactionOnHelpEvent = this.InteractionOnHelpEvent;
            // Exceptions from help listeners are swallowed so they do not reach the host.
            interactionOnHelpEvent?.Invoke(beforeOrAfter, context, ref handlingCode);
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    private void InteractionEvents_OnTerminate()
    {
        try
        {
            InteractionTerminatedEventHandler interactionTerminatedEvent = this.InteractionTerminatedEvent;
            // Exceptions from termination listeners are swallowed in the same way.
            interactionTerminatedEvent?.Invoke();
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    public void GetSelectEvents(ref SelectEvents selectEvents)
    {
        // Copies the stored SelectEvents reference into the caller's variable.
        selectEvents = m_SelectEvents;
    }
}
