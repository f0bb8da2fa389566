// Stand-in for the CAD host's API: the ribbon was reset.
namespace Inventor
{
    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap Context);
}
