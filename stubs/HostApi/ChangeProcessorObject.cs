// Stand-in for the CAD host's API: runs a change on a document in one transaction named after the change: OnExecute
// makes it (a handler that throws, or reports no success, aborts the transaction), OnTerminate ends the run; a change
// made is told to the application's document change handlers.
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

        public void Execute(Document Document)
        {
            ApplicationObject application = m_definition.Application;
            Transaction transaction = application.TransactionManager.StartTransaction((_Document)Document, m_definition.DisplayName);
            bool succeeded = true;
            try
            {
                OnExecute?.Invoke((_Document)Document, new NameValueMapObject(), ref succeeded);
            }
            catch
            {
                transaction.Abort();
                OnTerminate?.Invoke();
                throw;
            }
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
