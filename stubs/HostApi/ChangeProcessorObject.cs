// Stand-in for the CAD host's API: runs an add-in's change on a document: OnExecute makes it, then OnTerminate; Succeeded
// says whether the handler succeeded (a handler that throws did not).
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
                OnTerminate?.Invoke();
            }
        }
    }
}
