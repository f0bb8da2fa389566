// Stand-in for the CAD host's API: the handler of the user interface events event OnResetEnvironments.
namespace Inventor
{
    public delegate void UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(ObjectsEnumerator Environments, NameValueMap Context);
}
