using Inventor;
using System;
using System.Windows.Forms;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Command abstract class.
    /// </summary>
    internal abstract class Command
    {
        /// <summary>
        /// Name passed to Interaction.StartInteraction as the interaction command; it is stored
        /// unchanged from the constructor.
        /// </summary>
        protected string m_internalName = string.Empty;

        /// <summary>
        /// Host application handed in at construction; used for help, documents, views and change
        /// requests.
        /// </summary>
        protected Inventor.Application m_application;
        /// <summary>
        /// A new Interaction is created on every StartInteraction and set to null by
        /// StopInteraction, so members that use it need a started interaction.
        /// </summary>
        protected Interaction m_interaction;
        /// <summary>
        /// Passed by reference to Interaction.StartInteraction, which can fill it in or replace it.
        /// StopInteraction sets it back to null.
        /// </summary>
        protected Inventor.InteractionEvents m_interactionEvents;
        /// <summary>
        /// The three event fields below are set only by SubscribeToEvent, by the runtime type of
        /// what the helper returns, and UnsubscribeFromEvents sets them to null.
        /// </summary>
        protected Inventor.SelectEvents m_selectEvents;
        protected Inventor.MouseEvents m_mouseEvents;
        protected Inventor.TriadEvents m_triadEvents;

        //Command status.
        protected bool m_commandIsRunning;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Command(Inventor.Application application, string internalName, Inventor.InteractionEvents interactionEvents = null)
        {
            //Constructor
            m_application = application;
            // Becomes the interaction command name when the interaction starts.
            m_internalName = internalName;
            // May be null here; StartInteraction can then supply an events object through its ref
            // argument.
            m_interactionEvents = interactionEvents;
        }

        /// <summary>
        /// ExecuteCommand each derived command must provide.
        /// </summary>
        public abstract void ExecuteCommand();

        /// <summary>
        /// Executes the command
        /// </summary>
        public virtual void OnExecute(Inventor.NameValueMap context)
        {
            // Since we don't want to run the same command at the same time, we stop command if it is running.
            if (m_commandIsRunning)
            {
                // Stopping first unsubscribes and ends the old interaction, so two interactions
                // for the same command never run at once.
                StopCommand();
            }

            //Start new command.
            StartCommand();
        }

        /// <summary>
        /// Get help information for an command.
        /// </summary>
        public virtual void OnHelp(NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Not handled, so the host keeps its own help behaviour.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Starts command and some main behavior
        /// </summary>
        public virtual void StartCommand()
        {
            // Start interaction
            StartInteraction();

            // Set even when StartInteraction failed and only showed a message, so a later
            // OnExecute will still call StopCommand.
            m_commandIsRunning = true;
        }

        /// <summary>
        /// Stops the command
        /// </summary>
        public virtual void StopCommand()
        {
            // Events are unsubscribed before the interaction stops, because both go through the
            // same m_interaction object. Any failure is shown to the user, and the running flag
            // then stays true.
            try
            {
                // Throws if m_interaction is null, for example after a second stop; the catch
                // below turns that into a message box.
                UnsubscribeFromEvents();

                // Sets m_interaction and m_interactionEvents to null, so the order of these calls
                // matters.
                StopInteraction();

                // Cleared only when both steps above succeed.
                m_commandIsRunning = false;
            }
            catch (Exception ex)
            {
                // Errors are shown and not rethrown, so callers carry on after a failed stop.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Starts the interaction, we need to call StartComman after StartInteraction.
        /// </summary>
        public void StartInteraction()
        {
            // Failures are reported in a message box and not rethrown, so callers such as
            // StartCommand continue as if the start succeeded.
            try
            {

                // For new interaction we must have new InteractionHelper instance.
                // And our commmand must interact with same InteractionHelpe object.
                m_interaction = new Interaction();
                // The helper keeps a link back to this command, so its events can reach the
                // overridable handlers here.
                m_interaction.SetParentCmd(this);
                
                // The internal name given at construction is reused as the interaction command
                // name.
                string interactionCmd = m_internalName;

                // This method stops if there is already onother Interaction active.
                // It activates Invetor.InteractionEveents as either existing or newly created EventsObject.
                m_interaction.StartInteraction(m_application, interactionCmd, ref m_interactionEvents);
            }
            catch (System.Exception ex)
            {
                // m_interaction stays assigned even if StartInteraction threw.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the interaction
        /// </summary>
        public void StopInteraction()
        {
            // We do not need to worry to Unsubscribe from earlier subscribed
            // event as it is done through interaction client method.
            m_interaction.StopInteraction();

            //Get rid of  references to interaction object and events.
            m_interaction = null;
            // The events object is dropped with the interaction; the next StartInteraction gets it
            // again through the ref argument.
            m_interactionEvents = null;
        }

        /// <summary>
        /// Subscribe from events, we must to call StartInteraction before.
        /// </summary>
        public void SubscribeToEvent(Interaction.InteractionTypeEnum interactionType)
        {
            // Stays null when the helper has no events for the requested interaction type, and
            // then no field is changed.
            object? subscribedEvents = null;

            // Use helper to get appropriate events to subscribe to.
            m_interaction.SubscribeToEvent(interactionType, ref subscribedEvents);

            // A null result leaves the earlier subscriptions as they were.
            if (subscribedEvents != null)
            {
                // Get the events and assign to appropriate instance field.
                if (subscribedEvents is Inventor.SelectEvents)
                {
                    // The type checks are independent, so the first three interaction types each
                    // fill only their own field.
                    m_selectEvents = (Inventor.SelectEvents)subscribedEvents;
                }
                if (subscribedEvents is Inventor.MouseEvents)
                {
                    m_mouseEvents = (Inventor.MouseEvents)subscribedEvents;
                }
                if (subscribedEvents is Inventor.TriadEvents)
                {
                    m_triadEvents = (Inventor.TriadEvents)subscribedEvents;
                }

            }
        }

        /// <summary>
        /// Unsubscribes from events
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            // The helper removes the handlers itself; after this the fields below are only stale
            // references, so they are set to null.
            m_interaction.UnsubscribeFromEvents();

            //Set references to events to null.
            m_selectEvents = null;
            m_mouseEvents = null;
            m_triadEvents = null;
        }

        /// <summary>
        /// Enable interaction
        /// </summary>
        public virtual void EnableInteraction()
        {
            // Needs a started interaction; m_interaction is null after StopInteraction.
            m_interaction.EnableInteraction();
        }

        /// <summary>
        /// Disable interaction
        /// </summary>
        public virtual void DisableInteraction()
        {
            // Needs a started interaction; m_interaction is null after StopInteraction.
            m_interaction.DisableInteraction();
        }

        /// <summary>
        /// Execute Change Request
        /// </summary>
        public void ExecuteChangeRequest(ChangeRequest changeRequest, object changeDefinition, Inventor._Document document)
        {
            // The change definition and the target document go unchanged to the request, which
            // runs against this application.
            changeRequest.Execute(m_application, changeDefinition, document);
        }

        #region Inventor.InteractionEvents

        /// <summary>
        /// Handles a Help request when the user clicks the Help button. 
        /// This event should only be handled by commands where the user interface consists of more than the standard Inventor modal dialog box;
        /// e.g. "Move/Copy Components", which uses a Modeless dialog box, and 
        /// the Constraints and Project Geometry infrastructure tools, which use a Command Bar. 
        /// Note that this event must investigate the current context to determine what the request for help refers to.
        /// </summary>
        public virtual void OnHelp(Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        #endregion

        #region Inventor.SelectEvents

        /// <summary>
        /// This event is triggered when an item in the graphics window is pre-selected.
        /// This event is sent when the mouse hovers over an object in the graphics window that is within the current selection filter and closest to the camera.
        /// Applications should use this to highlight the object.
        /// </summary>
        public virtual void OnPreSelect(object preSelectEntity, out bool doHighlight, Inventor.ObjectCollection morePreSelectEntities, Inventor.SelectionDeviceEnum selectionDevice,
            Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
            // No highlight by default; derived commands override this to highlight.
            doHighlight = false;
        }

        /// <summary>
        ///  This event is triggered when an item in the graphics window is pre-selected.
        ///  This event is sent when the mouse cursor moves. OnPreSelect event handler sets the doHighlight parameter to false then a call to OnPreSelectMouseMove must be made to detect mouse movement.
        /// </summary>
        public void OnPreSelectMouseMove(object preSelectEntity, Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// This event is triggered when the item that was first pre-selected gets unpreselected.
        /// </summary>
        public void OnStopPreSelect(Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// This event is triggered when an item in the Graphics Window is selected.
        /// Event handler is called when a selection is made in the graphics window that matches one of the filter types currently set in the AddSelectionFilter method.
        /// </summary>
        public virtual void OnSelect(Inventor.ObjectsEnumerator justSelectedEntities, Inventor.SelectionDeviceEnum selectionDevice, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// This event is triggered when an item in the graphics window is unselected.
        /// Event handler is called when an entity in the graphics window that is currently selected is unselected.
        /// </summary>
        public void OnUnSelect(Inventor.ObjectsEnumerator unSelectedEntities, Inventor.SelectionDeviceEnum selectionDevice, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        #endregion

        #region Inventor.MouseEvents

        /// <summary>
        /// Triggered when the user releases a mouse button while the Graphics Window has focus.
        /// </summary>
        public virtual void OnMouseUp(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// Triggered when a mouse button is pressed while the Graphics Window has focus.
        /// </summary>
        public virtual void OnMouseDown(MouseButtonEnum button, ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// Triggered when a mouse button is clicked while the Graphics Window has focus.
        /// </summary>
        public virtual void OnMouseClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        ///Triggered when a mouse button is double clicked while the Graphics Window has focus.
        /// </summary>
        public virtual void OnMouseDoubleClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        /// Triggered after a mouse button is pressed by the user and then mouse is moved. 
        /// </summary>
        public virtual void OnMouseMove(MouseButtonEnum button, ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
        }

        /// <summary>
        ///  Triggered when the mouse cursor leaves the Graphics Window. 
        /// </summary>
        public virtual void OnMouseLeave(MouseButtonEnum button, ShiftStateEnum shiftKeys, Inventor.View view)
        {
        }

        #endregion

        #region Inventor.TriadEvents

        /// <summary>
        /// Triad handlers default to not handled, so the host's own triad behaviour stays in place
        /// unless a derived command overrides one.
        /// </summary>
        public virtual void OnActivate(Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnEndMove(Inventor.TriadSegmentEnum selectedTriadSegment, Inventor.ShiftStateEnum shiftKeys,
                Inventor.Matrix coordinateSystem,
                Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnMove(Inventor.TriadSegmentEnum selectedTriadSegment, Inventor.ShiftStateEnum shiftKeys,
                Inventor.Matrix coordinateSystem, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Same not-handled default as the other triad handlers.
        /// </summary>
        virtual public void OnEndSequence(bool cancelled, Inventor.Matrix coordinateSystem, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnStartSequence(Inventor.Matrix coordinateSystem, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnMoveTriadOnlyToggle(bool moveTriadOnly, Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnStartMove(Inventor.TriadSegmentEnum selectedTriadSegment, Inventor.ShiftStateEnum shiftKeys, Inventor.Matrix coordinateSystem,
            Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnTerminate(bool cancelled, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public virtual void OnSegmentSelectionChange(TriadSegmentEnum selectedTriadSegment, EventTimingEnum beforeOrAfter,
            NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        #endregion
    }
}
