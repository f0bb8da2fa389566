/*
 * Pairs an event ID with its string properties for the provider to send.
 */
namespace SentimentSDK;

internal class EventData(string eventId, Dictionary<string, string> args)
{
    public string EventId { get; set; } = eventId;
    public Dictionary<string, string> Properties { get; set; } = args;
}
