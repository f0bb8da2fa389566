// Stand-in for the CAD host's API: the environments were reset.
namespace Inventor
{
    public delegate void UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(ObjectsEnumerator Environments, NameValueMap Context);
}
