// Stand-in for the CAD host's API: the handler that gives the inputs of a change for the host's script.
namespace Inventor
{
    public delegate void ChangeProcessorSink_OnWriteToScriptEventHandler(_Document Document, NameValueMap Context, ref string ResultInputs);
}
