// Stand-in for the CAD host's API: an add-in known to the host.
namespace Inventor
{
    public interface ApplicationAddIn
    {
        string ClassIdString { get; }
        bool Activated { get; }
        object Automation { get; }
        string ClientId { get; }
    }
}
