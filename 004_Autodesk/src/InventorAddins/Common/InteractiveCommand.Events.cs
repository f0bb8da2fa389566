/*
 * Manages the command's host interaction events and the tracker's document-close subscription.
 * SetupInteractionEvents gets a new events object from the command manager and attaches five
 * handlers. CleanupInteractionEvents detaches the same five and clears the field, and that null
 * field is the state both methods share. A Cleanup before any Setup, or a second Cleanup, returns
 * at the null check.
 */
namespace Autodesk.InventorAddins.Common
{
    public abstract partial class InteractiveCommand
    {
        /// <summary>
        /// Creates the host's interaction events of this command and listens to them.
        /// </summary>
        private void SetupInteractionEvents()
        {
            m_interactionEvents = ThisApplication.CommandManager.CreateInteractionEvents();
            m_interactionEvents.OnActivate += InteractionEvents_OnActivate;
            m_interactionEvents.OnTerminate += InteractionEvents_OnTerminate;
            m_interactionEvents.OnSuspend += InteractionEvents_OnSuspend;
            m_interactionEvents.OnResume += InteractionEvents_OnResume;
            m_interactionEvents.OnHelp += InteractionEvents_OnHelp;
        }

        /// <summary>
        /// Stops listening to the interaction events and releases them.
        /// </summary>
        private void CleanupInteractionEvents()
        {
            if (m_interactionEvents == null)
            {
                return;
            }
            // Each handler attached in Setup has to be removed here too, or the host keeps calling
            // into this command after cleanup.
            m_interactionEvents.OnActivate -= InteractionEvents_OnActivate;
            m_interactionEvents.OnTerminate -= InteractionEvents_OnTerminate;
            m_interactionEvents.OnSuspend -= InteractionEvents_OnSuspend;
            m_interactionEvents.OnResume -= InteractionEvents_OnResume;
            m_interactionEvents.OnHelp -= InteractionEvents_OnHelp;
            // The null here is what makes a later call return at the check above.
            m_interactionEvents = null;
        }

        private partial class CloseDocumentTracker
        {
            /// <summary>
            /// Listens to the host's document closes, once.
            /// </summary>
            internal void EnsureEventHandler()
            {
                // The flag stops a second call from adding the handler again, which would run it
                // twice per close. With no application events, nothing is added, and a later call
                // can still add it.
                if (!m_eventHandlerAdded && mobjApplicationEvents != null)
                {
                    mobjApplicationEvents.OnCloseDocument += mobjApplicationEvents_OnCloseDocument;
                    m_eventHandlerAdded = true;
                }
            }
        }
    }
}
