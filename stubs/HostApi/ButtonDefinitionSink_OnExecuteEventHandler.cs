// Stand-in for the CAD host's API: the event sink delegate of ButtonDefinition.OnExecute.
namespace Inventor
{
    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);
}
