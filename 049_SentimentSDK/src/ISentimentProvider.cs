/*
 * Sentiment provider contract: initialize with a user and ProductInfo, then send events and query
 * engagements, survey state and survey script.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SentimentSDK
{
    internal interface ISentimentProvider
    {
        string UserId { get; set; }

        Task<bool> Initialize(string userId, ProductInfo prodInfo);
        
        Task<bool> SendEvent(EventData args);
        
        Task<HashSet<string>> GetEngagementEvents();

        bool CheckForSurvey();

        Task<bool> HasValidEngagement();
        
        SurveyInfo GetSurveyUrl();
    }
}
