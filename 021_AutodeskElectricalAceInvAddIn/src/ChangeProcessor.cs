using System;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Runs a change request through the host's change processor of the add-in's change definition (made on first
    /// use), so that the host records the change: the host's execute hands the document to the request.
    /// </summary>
    internal class ChangeProcessor
    {
        private ChangeRequest m_parentRequest;
        private Inventor.ChangeProcessor m_changeProcessor;

        public void SetParentRequest(ChangeRequest request)
        {
            m_parentRequest = request;
        }

        /// <summary>
        /// changeDefinition is the host's change definition, or the internal name of one of the add-in's.
        /// </summary>
        public void Connect(Inventor.Application application, object changeDefinition, Inventor._Document document)
        {
            Inventor.ChangeDefinition definition = changeDefinition as Inventor.ChangeDefinition
                ?? FindOrAddDefinition(application.ChangeManager, (string)changeDefinition);
            m_changeProcessor = definition.CreateChangeProcessor();
            m_changeProcessor.OnExecute += ChangeProcessor_OnExecute;
            m_changeProcessor.OnTerminate += ChangeProcessor_OnTerminate;
            m_changeProcessor.Execute(document);
        }

        public void Disconnect()
        {
            if (m_changeProcessor != null)
            {
                m_changeProcessor.OnExecute -= ChangeProcessor_OnExecute;
                m_changeProcessor.OnTerminate -= ChangeProcessor_OnTerminate;
                m_changeProcessor = null;
            }
        }

        private static Inventor.ChangeDefinition FindOrAddDefinition(Inventor.ChangeManager changeManager, string internalName)
        {
            Inventor.ChangeDefinitions definitions;
            try
            {
                definitions = changeManager[StandardAddInServer.CLSIDString];
            }
            catch (ArgumentException)
            {
                definitions = changeManager.Add(StandardAddInServer.CLSIDString);
            }
            try
            {
                return definitions[internalName];
            }
            catch (ArgumentException)
            {
                return definitions.Add(internalName, Resources.StringResource.InsertComponent);
            }
        }

        private void ChangeProcessor_OnExecute(Inventor._Document document, Inventor.NameValueMap context, ref bool succeeded)
        {
            m_parentRequest.OnExecute(document, context, succeeded);
        }

        private void ChangeProcessor_OnTerminate()
        {
            Disconnect();
        }
    }
}
