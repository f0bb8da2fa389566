// Stand-in for the CAD host's API: runs an add-in's change on a document: OnExecute makes it, then OnTerminate; Succeeded
// says whether the handler succeeded (a handler that throws did not). The change is one transaction named after it,
// aborted when it did not succeed; a change made is told to the application's document change handlers.
namespace Inventor
{
    public class ChangeProcessorObject : ChangeProcessor
    {
        private readonly ChangeDefinitionObject m_definition;

        internal ChangeProcessorObject(ChangeDefinitionObject definition)
        {
            m_definition = definition;
        }

        public event ChangeProcessorSink_OnExecuteEventHandler OnExecute;
        public event ChangeProcessorSink_OnTerminateEventHandler OnTerminate;
        public event ChangeProcessorSink_OnWriteToScriptEventHandler OnWriteToScript;

        /// <summary>Whether the last run succeeded.</summary>
        public bool Succeeded { get; private set; }

        public void Execute(Document Document)
        {
            ApplicationObject application = ((DocumentObject)Document).Application;
            Transaction transaction = application.TransactionManager.StartTransaction((_Document)Document, m_definition.DisplayName);
            bool succeeded = true;
            try
            {
                OnExecute?.Invoke((_Document)Document, new NameValueMapObject(), ref succeeded);
            }
            catch
            {
                succeeded = false;
                throw;
            }
            finally
            {
                Succeeded = succeeded;
                if (succeeded)
                {
                    transaction.End();
                    application.Events.DocumentChange(Document, CommandTypesEnum.kShapeEditCmdType);
                }
                else
                {
                    transaction.Abort();
                }
                OnTerminate?.Invoke();
            }
        }
    }
}
