/*
 * Keeps the set of event IDs that have an active engagement and answers membership checks against
 * it. EventProcessor gets a product key through it, then calls InitializeEngagements once a
 * provider exists. Until that returns, isInitialized is false and events are queued instead of
 * checked. The set is filled once and never cleared.
 */
using SentimentSDK.EngagementConfigurationService;

namespace SentimentSDK;

// ConfigManager will receive the list of events that should be allowed to process from CDS.
// Each instance of SDK then asks the ConfigManager if a specific eventId is allowed

// Get list of events from CDS
internal class ConfigurationManager
{
    private readonly HashSet<string> eventsAllowed;

    private readonly ConfigService configurationService;
    /// <summary>
    /// EventProcessor reads this to choose between queuing and checking an event; it is set only at
    /// the end of InitializeEngagements.
    /// </summary>
    public bool isInitialized;

    public ConfigurationManager()
    {
        eventsAllowed = new HashSet<string>();
        configurationService = new ConfigService();
        isInitialized = false;
    }

    public async Task<string> GetProductKey(string productLine, int buildEnv,
        string authToken)
    {
        return await configurationService.GetProductKey(productLine, buildEnv, authToken);
    }

    public async Task InitializeEngagements(ISentimentProvider provider, string productKey, string oAuthToken = "")
    {
        if (!isInitialized)
        {
            // An empty token takes the list from the provider; any other token fetches it from the
            // configuration service with the product key.
            var activeEngagements = string.IsNullOrEmpty(oAuthToken)
                ? await provider.GetEngagementEvents()
                : await GetActiveEngagementEvents(productKey, oAuthToken);

            foreach (string eventId in activeEngagements)
            {
                eventsAllowed.Add(eventId);
            }
            LogManager.Log.ForContext<ConfigurationManager>().Debug(
                "Configuration allowed list: {@Response}", eventsAllowed);
            isInitialized = true;
        }
    }

    public bool EventHasActiveEngagement(string EventId)
    {
        return eventsAllowed.Contains(EventId);
    }

    internal async Task<HashSet<string>> GetActiveEngagementEvents(string productKey, string authToken)
    {
        LogManager.Log.ForContext<ConfigurationManager>().Debug(
            "Fetching active engagement events from Autodesk Engagement Service");

        return await configurationService.GetActiveEngagementEvents(productKey, authToken);
    }

}
