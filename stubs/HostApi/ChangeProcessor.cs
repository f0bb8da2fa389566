// Stand-in for the CAD host's API: runs an add-in's change on a document: Execute raises OnExecute, then OnTerminate.
namespace Inventor
{
    public interface ChangeProcessor
    {
        event ChangeProcessorSink_OnExecuteEventHandler OnExecute;
        event ChangeProcessorSink_OnTerminateEventHandler OnTerminate;
        event ChangeProcessorSink_OnWriteToScriptEventHandler OnWriteToScript;
        void Execute(Document Document);
    }
}
