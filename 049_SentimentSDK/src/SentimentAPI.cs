/*
 * Public entry point for the host application. Initialize builds an EventProcessor at once, which
 * loads or creates the config file and starts the logger. It then starts network setup on a
 * background task without waiting, so events raised meanwhile are queued and replayed later.
 */
namespace SentimentSDK;

public class SentimentAPI
{
    public delegate void ShowSurveyFunction(SurveyInfo surveyInfo);

    private EventProcessor? _eventProcessor;
    private ShowSurveyFunction? _surveyFunction;

    public void Initialize(ShowSurveyFunction func, string prodLine, string userId, 
        ProductInfo prodInfo, BuildEnvironment buildEnv = BuildEnvironment.Production, string oAuthToken = "")
    {
        _surveyFunction = func;

        try
        {
            _eventProcessor = new EventProcessor(prodLine, buildEnv);
            // Not awaited: Initialize returns before the provider and the allowed-event set are
            // ready.
            Task.Run(() => _eventProcessor.Initialize(oAuthToken, userId, prodInfo));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    public bool HasValidEngagement()
    {
        if (_eventProcessor == null)
        {
            return false;
        }
        try
        {
            // Blocks the caller until the provider answers; returns false before Initialize or on
            // any exception.
            var result = Task.Run(() => _eventProcessor.HasValidEngagement());
            result.Wait();
            return result.Result;
        }

        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return false;
        }
    }

    public void OnCommand(string commandId, Dictionary<string, string> props)
    {
        try
        {
            // The returned task is not awaited, so sending and any survey callback finish after
            // OnCommand returns.
            _eventProcessor!.ProcessEvent(new EventData(commandId, props), _surveyFunction!);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    public void OnApplicationStarted(Dictionary<string, string> props)
    {
        try
        {

            _eventProcessor!.ProcessEvent(new EventData("COMMON.STARTUP", props), _surveyFunction!);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    public void OnApplicationClosed(Dictionary<string, string> props)
    {
        try
        {
            // track the shutdown event
            var closing = Task.Run(() => _eventProcessor!.ProcessEvent(new EventData("COMMON.SHUTDOWN", props),
                _surveyFunction!));
            // Waits so the shutdown event is sent before the host goes on closing.
            closing.Wait();

        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }
}
