// Stand-in for the CAD host's API: the contract that every add-in's server class implements.
namespace Inventor
{
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }
}
