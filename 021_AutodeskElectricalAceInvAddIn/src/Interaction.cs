/*
 * Binds a command to one host interaction. StartInteraction takes or creates the InteractionEvents
 * and hooks terminate and help. SubscribeToEvent then takes select, mouse or triad events from
 * that same object, and each handler forwards its arguments unchanged to the parent command.
 * SetParentCmd and StartInteraction must come before the other calls, since those use m_parentCmd
 * or m_interactionEvents without a null check. UnsubscribeFromEvents undoes the select and mouse
 * hooks, and StopInteraction the terminate and help hooks.
 */
using System;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// A command's interaction with the host: it starts and stops the host's interaction events, subscribes to the
    /// select, mouse and triad events that the command asks for, and hands each event on to the command.
    /// </summary>
    internal class Interaction
    {
        /// <summary>
        /// kKeyboard has no case in SubscribeToEvent, so that call leaves subscribedEvents as the
        /// caller passed it.
        /// </summary>
        public enum InteractionTypeEnum
        {
            kSelection,
            kMouse,
            kKeyboard,
            kTriad
        }

        /// <summary>
        /// The command every handler forwards to; it must be set before the host raises any event.
        /// </summary>
        private Command m_parentCmd;
        private Inventor.InteractionEvents m_interactionEvents;
        private Inventor.SelectEvents m_selectEvents;
        private Inventor.MouseEvents m_mouseEvents;
        private Inventor.TriadEvents m_triadEvents;

        public void SetParentCmd(Command command)
        {
            m_parentCmd = command;
        }

        /// <summary>
        /// Starts the command's interaction with the events object handed in, else a new one (the host stops an
        /// interaction that runs).
        /// </summary>
        public void StartInteraction(Inventor.Application application, string interactionCmd, ref Inventor.InteractionEvents interactionEvents)
        {
            // When the caller passes null, the new events object goes back through the ref
            // parameter, so the caller holds the same object as this class.
            if (interactionEvents == null)
            {
                interactionEvents = application.CommandManager.CreateInteractionEvents();
            }
            m_interactionEvents = interactionEvents;
            // StopInteraction removes exactly these two handlers before it stops the events.
            m_interactionEvents.OnTerminate += InteractionEvents_OnTerminate;
            m_interactionEvents.OnHelp += InteractionEvents_OnHelp;
            m_interactionEvents.Start();
        }

        /// <summary>
        /// Ends the interaction; the host's terminate of it no longer reaches the command.
        /// </summary>
        public void StopInteraction()
        {
            m_interactionEvents.OnTerminate -= InteractionEvents_OnTerminate;
            m_interactionEvents.OnHelp -= InteractionEvents_OnHelp;
            // Select and mouse hooks are left in place here; UnsubscribeFromEvents removes them.
            m_interactionEvents.Stop();
        }

        /// <summary>
        /// Gives the events of that kind, subscribed; a keyboard subscription gives none.
        /// </summary>
        public void SubscribeToEvent(InteractionTypeEnum interactionType, ref object subscribedEvents)
        {
            switch (interactionType)
            {
                case InteractionTypeEnum.kSelection:
                    // Hooked only on the first request; later requests get the same subscribed
                    // object until UnsubscribeFromEvents clears the field, after which the next
                    // request hooks again.
                    if (m_selectEvents == null)
                    {
                        m_selectEvents = m_interactionEvents.SelectEvents;
                        m_selectEvents.OnSelect += SelectEvents_OnSelect;
                        m_selectEvents.OnUnSelect += SelectEvents_OnUnSelect;
                    }
                    subscribedEvents = m_selectEvents;
                    break;
                case InteractionTypeEnum.kMouse:
                    if (m_mouseEvents == null)
                    {
                        // All five mouse handlers are hooked together, and UnsubscribeFromEvents
                        // removes the same five.
                        m_mouseEvents = m_interactionEvents.MouseEvents;
                        m_mouseEvents.OnMouseDown += MouseEvents_OnMouseDown;
                        m_mouseEvents.OnMouseUp += MouseEvents_OnMouseUp;
                        m_mouseEvents.OnMouseMove += MouseEvents_OnMouseMove;
                        m_mouseEvents.OnMouseClick += MouseEvents_OnMouseClick;
                        m_mouseEvents.OnMouseDoubleClick += MouseEvents_OnMouseDoubleClick;
                    }
                    subscribedEvents = m_mouseEvents;
                    break;
                case InteractionTypeEnum.kTriad:
                    // Triad events are only handed out, with no handler of this class hooked, and
                    // each request reads them from the interaction again.
                    m_triadEvents = m_interactionEvents.TriadEvents;
                    subscribedEvents = m_triadEvents;
                    break;
            }
        }

        public void UnsubscribeFromEvents()
        {
            if (m_selectEvents != null)
            {
                m_selectEvents.OnSelect -= SelectEvents_OnSelect;
                m_selectEvents.OnUnSelect -= SelectEvents_OnUnSelect;
                m_selectEvents = null;
            }
            if (m_mouseEvents != null)
            {
                m_mouseEvents.OnMouseDown -= MouseEvents_OnMouseDown;
                m_mouseEvents.OnMouseUp -= MouseEvents_OnMouseUp;
                m_mouseEvents.OnMouseMove -= MouseEvents_OnMouseMove;
                m_mouseEvents.OnMouseClick -= MouseEvents_OnMouseClick;
                m_mouseEvents.OnMouseDoubleClick -= MouseEvents_OnMouseDoubleClick;
                m_mouseEvents = null;
            }
            // No triad handlers were hooked, so only the reference is dropped.
            m_triadEvents = null;
        }

        public void EnableInteraction()
        {
            // Only toggles the host's InteractionDisabled flag; the subscriptions stay as they
            // are.
            m_interactionEvents.InteractionDisabled = false;
        }

        public void DisableInteraction()
        {
            m_interactionEvents.InteractionDisabled = true;
        }

        /// <summary>
        /// The host ended the interaction (e.g. another command started): the command stops.
        /// </summary>
        private void InteractionEvents_OnTerminate()
        {
            m_parentCmd.StopCommand();
        }

        private void InteractionEvents_OnHelp(Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            // The command sets the handling code, which goes back to the host through the out
            // parameter.
            m_parentCmd.OnHelp(beforeOrAfter, context, out handlingCode);
        }

        private void SelectEvents_OnSelect(Inventor.ObjectsEnumerator justSelectedEntities, Inventor.SelectionDeviceEnum selectionDevice, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            // The select, unselect and mouse handlers below each pass the host's arguments on to
            // the command unchanged.
            m_parentCmd.OnSelect(justSelectedEntities, selectionDevice, modelPosition, viewPosition, view);
        }

        private void SelectEvents_OnUnSelect(Inventor.ObjectsEnumerator unSelectedEntities, Inventor.SelectionDeviceEnum selectionDevice, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnUnSelect(unSelectedEntities, selectionDevice, modelPosition, viewPosition, view);
        }

        private void MouseEvents_OnMouseDown(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnMouseDown(button, shiftKeys, modelPosition, viewPosition, view);
        }

        private void MouseEvents_OnMouseUp(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnMouseUp(button, shiftKeys, modelPosition, viewPosition, view);
        }

        private void MouseEvents_OnMouseMove(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnMouseMove(button, shiftKeys, modelPosition, viewPosition, view);
        }

        private void MouseEvents_OnMouseClick(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnMouseClick(button, shiftKeys, modelPosition, viewPosition, view);
        }

        private void MouseEvents_OnMouseDoubleClick(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            m_parentCmd.OnMouseDoubleClick(button, shiftKeys, modelPosition, viewPosition, view);
        }
    }
}
