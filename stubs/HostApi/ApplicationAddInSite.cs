// Stand-in for the CAD host's API: what the host hands an add-in when it activates it.
namespace Inventor
{
    public interface ApplicationAddInSite
    {
        Application Application { get; }
    }
}
