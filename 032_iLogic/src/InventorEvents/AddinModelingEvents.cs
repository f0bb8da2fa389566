/*
 * Before a part feature is deleted from a part document, rebuilds that document's iLogic
 * entity-name list with the feature passed as the deleted item, and then refreshes the entity name
 * browser. Deletions in other document types, deletions of entities that are not features, and
 * after-phase notifications are ignored. The handler is subscribed and unsubscribed in pairs, and
 * Detach only drops the event source, so it must come after RemoveHandlers.
 */
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;
using iLogic.EntityNameStorage;

namespace iLogic.InventorEvents
{
    class AddinModelingEvents : DynamicHandler
    {
        Inventor.Application m_app;
        private ModelingEvents mobjModelingEvents;

        internal AddinModelingEvents(Inventor.Application app)
        {
            m_app = app;
            mobjModelingEvents = app.ModelingEvents;
        }

        public void AddHandlers()
        {
            mobjModelingEvents.OnDelete += MobjModelingEvents_OnDelete;
        }

        public void RemoveHandlers()
        {
            mobjModelingEvents.OnDelete -= MobjModelingEvents_OnDelete;
        }

        public void Detach()
        {
            mobjModelingEvents = null;
        }

        private void MobjModelingEvents_OnDelete(_Document documentObject, object entity, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            if (documentObject is Inventor.PartDocument partDoc)
            {
                if (beforeOrAfter == EventTimingEnum.kBefore)
                {
                    if (entity is Inventor.PartFeature partFeature)
                    {
                        // The rebuild runs in the before phase, while the feature still exists and
                        // can be passed to ClearDeletedNamesAndRebuild.
                        var entityNameStorage = new EntityNameListAttributeSet((Inventor.Document)documentObject, m_app, null);
                        entityNameStorage.ClearDeletedNamesAndRebuild(partFeature);
                        StandardAddInServer.Instance.EntityNameBrowserUpdate(false, false);
                    }
                }
            }
        }
    }
}
