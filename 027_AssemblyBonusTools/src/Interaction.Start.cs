using Inventor;

namespace AssemblyBonusTools;

/// <summary>
/// Starting and stopping the host interaction, and its select events.
/// </summary>
internal partial class Interaction
{
    /// <summary>
    /// Starts the host interaction; its terminate and help events reach this object's handlers.
    /// </summary>
    public void Start()
    {
        m_InteractionEvents.OnTerminate += InteractionEvents_OnTerminate;
        m_InteractionEvents.OnHelp += InteractionEvents_OnHelpOut;
        m_InteractionEvents.Start();
    }

    /// <summary>
    /// Stops the host interaction. The handlers are detached first: only an end that the host makes raises
    /// InteractionTerminated.
    /// </summary>
    public void Stop()
    {
        m_InteractionEvents.OnTerminate -= InteractionEvents_OnTerminate;
        m_InteractionEvents.OnHelp -= InteractionEvents_OnHelpOut;
        m_InteractionEvents.Stop();
    }

    /// <summary>
    /// Takes the interaction's select events and handles their picks (once an interaction).
    /// </summary>
    private void InitializeSelectInteraction()
    {
        if (m_SelectEvents == null)
        {
            m_SelectEvents = m_InteractionEvents.SelectEvents;
            m_SelectEvents.OnSelect += SelectEvents_OnSelect;
            m_SelectEvents.OnPreSelect += SelectEvents_OnPreSelectOut;
            m_SelectEvents.OnUnSelect += SelectEvents_OnUnSelect;
        }
    }

    // The host's handlers give their answers as out parameters; this class's handlers take them by reference.
    private void SelectEvents_OnPreSelectOut(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, Inventor.View View)
    {
        DoHighlight = true;
        SelectEvents_OnPreSelect(ref PreSelectEntity, ref DoHighlight, ref MorePreSelectEntities, SelectionDevice, ModelPosition, ViewPosition, View);
    }

    private void InteractionEvents_OnHelpOut(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        InteractionEvents_OnHelp(beforeOrAfter, context, ref handlingCode);
    }
}
