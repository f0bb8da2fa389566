namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Represents a request for changing something or for retrieving information about the change
    /// (such as a list of files that have changed or are about to change).
    /// </summary>
    internal class ChangeRequest
    {
        ChangeProcessor m_changeProcessor;

        public ChangeRequest()
        {
            m_changeProcessor = null;
        }

        /// <summary>
        /// Does nothing here; subclasses override it to commit or discard their stored state.
        /// </summary>
        public virtual void OnExecute(Inventor.Document document, Inventor.NameValueMap context, bool succeeded)
        {
            // Callback for Change Engine to inform us about the actual download execution status.
            // succeeded is true if the download operation was successful, and false if the download was cancelled.
            // This is useful if you have a long running download, or if you stored a lot of information
            // regarding the download operation prior to download. -> You can then commit or clean your stored
            // transactional data while executing your OnExecute
        }

        /// <summary>
        /// Each call creates a new processor and links it to this request before connecting.
        /// </summary>
        public void Execute(Inventor.Application application,
                            object changeDefinition,
                            Inventor._Document document)
        {
            m_changeProcessor = new ChangeProcessor();
            m_changeProcessor.SetParentRequest(this);
            m_changeProcessor.Connect(application, changeDefinition, document);
        }

        /// <summary>
        /// Safe to call repeatedly or before Execute: without a processor it does nothing.
        /// </summary>
        public void Terminate()
        {
            if (m_changeProcessor != null)
            {
                m_changeProcessor.Disconnect();
                m_changeProcessor = null;
            }
        }
    }
}
