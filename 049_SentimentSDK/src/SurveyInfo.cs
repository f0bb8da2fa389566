/*
 * Survey address and script string passed to the host's ShowSurveyFunction callback.
 */
namespace SentimentSDK;

public class SurveyInfo
{
    public string SurveyURL { get; set; } = "";
    public string SurveyScript { get; set; } = "";
}
