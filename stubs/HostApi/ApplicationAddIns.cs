// Stand-in for the CAD host's API: a collection of application add ins, with the members that the callers read.
namespace Inventor
{
    public interface ApplicationAddIns : System.Collections.IEnumerable
    {
        ApplicationAddIn get_ItemById(string ClientId);
        int Count { get; }
    }
}
