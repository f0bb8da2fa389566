// Stand-in for the CAD host's API: a collection of document interests, with the members that the callers read.
namespace Inventor
{
    public interface DocumentInterests : System.Collections.IEnumerable
    {
        bool HasInterest(string ClientId);
        int Count { get; }
    }
}
