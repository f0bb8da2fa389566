// Stand-in for the CAD host's API: an add-in's interest in a document.
namespace Inventor
{
    public interface DocumentInterest
    {
        string ClientId { get; }
        string Name { get; }
        DocumentInterestTypeEnum InterestType { get; }
    }
}
