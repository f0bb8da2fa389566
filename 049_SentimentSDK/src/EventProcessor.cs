/*
 * Routes host events to the sentiment provider and triggers the survey callback. Initialize
 * resolves a product key, builds and initializes a GainsightProvider, loads the allowed-event set,
 * then replays events that arrived earlier. ProcessEvent queues events while the set is not loaded
 * and drops events without an active engagement. Otherwise it sends the event and invokes the
 * callback if the provider reports a survey.
 */
using System.Collections.Concurrent;
using SentimentSDK.Gainsight;
using static SentimentSDK.SentimentAPI;

namespace SentimentSDK;
/// <summary>
/// One queued event, together with the callback it was raised with, kept until initialization
/// completes.
/// </summary>
internal class EventQueueData
{
    public EventData? _data;
    public ShowSurveyFunction? _surveyFunction;
}
internal class EventProcessor
{

    private ISentimentProvider? sentimentProvider;

    private readonly ConfigurationManager configurationManager;

    private readonly ProductConfig productConfig;

    private readonly ConcurrentQueue<EventQueueData> eventQueue;

    public EventProcessor(string prodLine, BuildEnvironment buildEnv)
    {

        productConfig = new ProductConfig(prodLine, buildEnv);
        configurationManager = new ConfigurationManager();

        eventQueue = new ConcurrentQueue<EventQueueData>();
    }

    public async Task Initialize(string authToken, string userId, ProductInfo productInfo)
    {

        // Once a provider has been assigned, later calls return at once, including when an earlier
        // call threw after the assignment.
        if (sentimentProvider != null)
        {
            return;
        }

        try
        {
            string productKey = await configurationManager.
                GetProductKey(productConfig.ProductLine, (int)productConfig.BuildEnv, authToken);

            sentimentProvider = new GainsightProvider(productKey);

            await sentimentProvider.Initialize(userId, productInfo);

            await Task.Run(() => configurationManager.InitializeEngagements(
                sentimentProvider, productKey, authToken));
            // Runs after the allowed set is loaded, so replayed events pass the initialization
            // check; it is not awaited.
            ProcessCachedEvents();
        }
        catch (Exception e)
        {
            LogManager.Log.ForContext<EventProcessor>().Error("Error initializing EventProcessor: {@Error}", e);
        }
 
    }

    public async Task<bool> ProcessEvent(EventData data, ShowSurveyFunction surveyFunction)
    {

        if (!configurationManager.isInitialized)
        {
            AddToQueue(data, surveyFunction);
            return false;
        }

        if (!configurationManager.EventHasActiveEngagement(data.EventId))
        {
            return false;
        }

        // isInitialized being true implies the provider was assigned, since InitializeEngagements
        // runs only after the assignment.
        await sentimentProvider!.SendEvent(data);
        if (sentimentProvider.CheckForSurvey())
        {

            LogManager.Log.ForContext<EventProcessor>().Debug(
                "Survey callback invoked.");
            surveyFunction.Invoke(sentimentProvider.GetSurveyUrl()!);
        }

        return true;
    }

    private void AddToQueue(EventData data, ShowSurveyFunction surveyFunction)
    {
        eventQueue.Enqueue(new EventQueueData { _data = data, _surveyFunction = surveyFunction });
    }

    public async Task<bool> HasValidEngagement()
    {
        if (sentimentProvider == null)
        {
            return false;  // Not initialized yet
        }
        return await sentimentProvider.HasValidEngagement();
    }

    private async void ProcessCachedEvents()
    {
        LogManager.Log.ForContext<EventProcessor>().Debug(
            "Processing cached events.");
        // Drains the queue in arrival order, sending one event at a time.
        while (eventQueue.TryDequeue(out var queueData))
        {
            await ProcessEvent(queueData._data!, queueData._surveyFunction!);
        }
    }
}
