/*
 * Bundles six event listeners for the add-in, builds them all from the add-in's Inventor
 * application, and forwards AddHandlers, RemoveHandlers and Detach to each of them in the same
 * fixed order. The caller owns the lifetime: it adds handlers once, removes them, and then
 * detaches.
 */
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;

namespace iLogic.InventorEvents
{
    class AddinEvents : InventorEventsAggregator
    {
        AddinApplicationEvents m_applicationEvents;
        AddinModelingEvents m_modelingEvents;
        myUserInputEvents m_userInputEvents;
        UniversalAssemblyEvents m_universalAssemblyEvents;
        ParameterEditorInputs m_paramEditorInputs;
        VaultAddinEvents m_vaultAddinEvents;

        internal AddinEvents(StandardAddInServer addin)
        {
            this.m_applicationEvents = new AddinApplicationEvents(addin.Application);
            this.m_modelingEvents = new AddinModelingEvents(addin.Application);
            this.m_userInputEvents = new myUserInputEvents(addin.Application);
            // The user-input listener is given the iLogicCentral events connector after it is
            // constructed, while the Vault listener receives iLogicCentral through its
            // constructor.
            this.m_userInputEvents.ApplicationEvents = addin.iLogicCentral.EventsConnector;
            this.m_universalAssemblyEvents = new UniversalAssemblyEvents(addin.Application);
            this.m_paramEditorInputs = new ParameterEditorInputs(addin.Application);
            this.m_vaultAddinEvents = new VaultAddinEvents(addin.Application, addin.iLogicCentral);
        }

        /// <summary>
        /// Exposes the user-input listener for callers outside this class.
        /// </summary>
        public myUserInputEvents UserInputEvents { get { return m_userInputEvents; } }

        public void AddHandlers()
        {
            m_applicationEvents.AddHandlers();
            m_modelingEvents.AddHandlers();
            m_userInputEvents.AddHandlers();
            m_universalAssemblyEvents.AddHandlers();
            m_paramEditorInputs.AddHandlers();
            m_vaultAddinEvents.AddHandlers();
        }

        public void RemoveHandlers()
        {
            m_applicationEvents.RemoveHandlers();
            m_modelingEvents.RemoveHandlers();
            m_userInputEvents.RemoveHandlers();
            m_universalAssemblyEvents.RemoveHandlers();
            m_paramEditorInputs.RemoveHandlers();
            m_vaultAddinEvents.RemoveHandlers();
        }

        /// <summary>
        /// Should follow RemoveHandlers: detaching the application listener nulls its event
        /// sources, so removing its handlers afterwards would fail.
        /// </summary>
        public void Detach()
        {
            m_applicationEvents.Detach();
            m_modelingEvents.Detach();
            m_userInputEvents.Detach();
            m_universalAssemblyEvents.Detach();
            m_paramEditorInputs.Detach();
            m_vaultAddinEvents.Detach();
        }
    }
}
