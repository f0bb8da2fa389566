// Stand-in for the CAD host's API: the command bars were reset.
namespace Inventor
{
    public delegate void UserInterfaceEventsSink_OnResetCommandBarsEventHandler(ObjectsEnumerator CommandBars, NameValueMap Context);
}
