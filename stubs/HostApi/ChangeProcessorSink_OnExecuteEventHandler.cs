// Stand-in for the CAD host's API: the handler that makes a change processor's change in the document.
namespace Inventor
{
    public delegate void ChangeProcessorSink_OnExecuteEventHandler(_Document Document, NameValueMap Context, ref bool Succeeded);
}
