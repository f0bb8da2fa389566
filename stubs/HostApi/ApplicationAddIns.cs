// Stand-in for the CAD host's API: the add-ins the host knows, found by their class id.
namespace Inventor
{
    public interface ApplicationAddIns : System.Collections.IEnumerable
    {
        int Count { get; }
        ApplicationAddIn get_ItemById(string ClientId);
    }
}
