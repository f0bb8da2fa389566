/*
 * Shows a component's show-on-place form when that component is newly placed into an assembly.
 * OnNewOccurrence is called twice per placement. The before call inspects the component definition
 * passed in the event context and records in the static componentStatus whether the placement
 * should be ignored. The matching after call opens the form only if that status is still None,
 * through ShowFormIfFound. AddHandlers and RemoveHandlers attach and detach the handler; Detach
 * drops the event source, so it belongs after RemoveHandlers.
 */
using System;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Inventor;
using iLogic.UiBuilderConnect;
using iLogic.Utility;

namespace iLogic.InventorEvents
{
    internal class UniversalAssemblyEvents : DynamicHandler
    {
        private Application m_app;
        private AssemblyEvents m_assemblyEvents;
        /// <summary>
        /// Shared between the before and after calls of one placement: it is reset to None by each
        /// before call and read by the following after call.
        /// </summary>
        private static FormOnPlaceStatus componentStatus;

        internal UniversalAssemblyEvents(Application app)
        {
            m_app = app;
            m_assemblyEvents = m_app.AssemblyEvents;
        }

        private void OnNewOccurrence(_AssemblyDocument DocumentObject, ComponentOccurrence Occurrence, EventTimingEnum BeforeOrAfter,
            NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            // While the application is invisible or in silent operation, no form is shown and
            // componentStatus is not touched.
            if (!m_app.Visible) { return; }
            if (m_app.SilentOperation) { return; }

            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                //Fire event before component is placed. So we can cancel form if needed.
                componentStatus = FormOnPlaceStatus.None;

                // Any context entry not named ComponentDefinition is skipped, and the scan goes on
                // to the next entry.
                if (!((Context == null) || (Context.Count <= 0)))
                {
                    // NameValueMap is indexed from 1, so the scan runs from 1 through Count.
                    for (int i = 1; i <= Context.Count; i++)
                    {
                        if (Context.get_Name(i) != "ComponentDefinition") { continue; }
                        {
                            var aCompDef = Context.get_Item(i) as ComponentDefinition;
                            if (aCompDef != null)
                            {
                                var aDocument = aCompDef.Document as Document;
                                // A component whose document holds no forms is marked HasNoForm,
                                // and the after call then skips it.
                                if (!UiAttributeStorageOperations.HasAnyForms(aDocument))
                                {
                                    componentStatus = FormOnPlaceStatus.HasNoForm;
                                    return;//exit
                                }
                                // If the placed document is already among the assembly's
                                // referenced documents, another instance exists; for example,
                                // placing a second copy of the same part yields
                                // InstanceAlreadyPlaced, and its form is not shown again.
                                foreach (var doc in ((AssemblyDocument) DocumentObject).AllReferencedDocuments)
                                {
                                    if ((Document) doc == aDocument)
                                    {
                                        componentStatus = FormOnPlaceStatus.InstanceAlreadyPlaced;
                                        return;//exit
                                    }
                                }
                            }

                        }
                    }

                }

            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Any status other than None left by the before call suppresses the form.
                if (componentStatus != FormOnPlaceStatus.None) { return; }

                if (Occurrence == null) { return; }
                var compDefinition = Occurrence.Definition;
                if (compDefinition == null) { return; }

                var doc = compDefinition.Document as Document;
                // A placement whose occurrence document is the assembly itself shows nothing.
                if (doc != null && doc != (Document) DocumentObject)
                    ShowFormIfFound(doc);
            }
        }

        private void ShowFormIfFound(Document doc)
        {
            var storage = new UiAttributeStorage(doc);
            var formSpecification = storage.FindShowOnPlaceComponentForm();

            if (formSpecification == null) return;

            // Forced non-modal so the form opens without blocking further work in the host.
            formSpecification.Modal = false;

            var documentConnector = new InventorDocumentConnector(doc, m_app);
            documentConnector.ShowForm(formSpecification, storage);
        }

        public void AddHandlers()
        {
            m_assemblyEvents.OnNewOccurrence += OnNewOccurrence;
        }

        public void RemoveHandlers()
        {
            m_assemblyEvents.OnNewOccurrence -= OnNewOccurrence;
        }

        public void Detach()
        {
            m_assemblyEvents = null;
        }
    }
}
