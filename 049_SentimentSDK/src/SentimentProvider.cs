/*
 * A single shared provider that resolves a product key, builds a PxApiWrapper for it, and exposes
 * events, engagement checks and survey data. Initialize must run first, because the constructor's
 * wrapper has an empty key and is never initialized. Setup then fetches the engagement rules and
 * echoes each one back as an event. It stores the list and records a tracking event when a survey
 * is due and an engagement is valid.
 */
using Autodesk.InventorBuilder;
using SentimentSDK.EngagementConfigurationService;
using SentimentSDK.Gainsight;
using SentimentSDK.UserConfigService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SentimentSDK
{
    internal class SentimentProvider : ISentimentProvider
    {
        #region PIMPL
        private static SentimentProvider provider;

        /// <summary>
        /// Created on first read and reused afterward.
        /// </summary>
        internal static SentimentProvider Instance
        {
            get
            {
                if (provider == null)
                {
                    provider = new SentimentProvider();
                }

                return provider;
            }
        }

        #endregion // PIMPL

        /// <summary>
        /// Non-empty, so GetKey always takes the remote server path instead of the local table.
        /// </summary>
        private const string authToe = "<AUTH_TOKEN>";
        private PxApiWrapper api;
        private readonly ConfigService configService;
        private HashSet<string>? eventsList;
        private SurveyInfo? surveyInfo;
        private string buildId;
        private ProductInfo productInfo;

        public string UserId { get; set; } = string.Empty;


        private SentimentProvider()
        {
            productInfo = new ProductInfo("");
            buildId = "";
            configService = new ConfigService();
            //Default initialization, shall be changed based on product line specific/provided values
            api = new PxApiWrapper(productInfo.ProductKey);
        }

        public async Task<bool> Initialize(string userId, ProductInfo prodInfo)
        {
            this.UserId = userId;
            this.productInfo = prodInfo;

            // The wrapper is rebuilt with the fetched key.
            string productKey = await GetKey(productInfo.ProductLine, productInfo.BuildEnv, authToe);
            // A failed remote lookup gives an empty key, and the new wrapper's session id then
            // starts with a dash.
            api = new PxApiWrapper(productKey);

            // Not awaited, so Initialize returns true before the handshake ends and whatever its
            // outcome; IsInitialized may still be false when the next call arrives.
            api.Initialize(UserId, productInfo.AdpUnsubscribed, productInfo.AdpSessionId, productInfo.Lang,
                productInfo.BuildId,
                productInfo.LicenseUsage,
                productInfo.LicenseModel);

            buildId = productInfo.BuildId;

            return true;
        }

        #region Impl

        public async Task<bool> SendEvent(EventData args)
        {
            // api is set in the constructor, so only an empty or null name returns false here.
            if (api == null || string.IsNullOrEmpty(args.Name))
                return false;

            return await api.SendEvent(args.Name, args.Attributes);
        }

        public async Task<HashSet<string>> GetEngagementEvents()
        {
            // This local shadows the eventsList field, which only Setup assigns.
            HashSet<string>? eventsList = await api.GetEngagementEvents();

            foreach (string eventName in eventsList)
            {
                // Each rule name is echoed back as a custom event without awaiting; the
                // satisfaction event carries two extra attributes.
                if (eventName == "event-satisfaction-collected")
                {
                    var eventAttributes = new Dictionary<string, string>
                    {
                        {"time_to_reveal", "10"},
                        {"exclude_days",   "90"}
                    };
                    api.SendEvent(eventName, eventAttributes);
                }
                else
                {
                    api.SendEvent(eventName);
                }
            }

            return eventsList;
        }

        public bool CheckForSurvey()
        {
            // False until Setup has stored the event list.
            if (eventsList == null)
                return false;

            return eventsList.Contains("event-satisfaction-prompt-requested");
        }

        public async Task<bool> HasValidEngagement()
        {
            return await api.HasValidEngagement();
        }

        public SurveyInfo GetSurveyUrl()
        {
            if (surveyInfo == null)
                surveyInfo = new SurveyInfo();

            // Url receives the script text from GetSurveyScriptString, rebuilt on every call.
            surveyInfo.Url = GetSurveyParameters();
            return surveyInfo;
        }

        internal async Task Setup(ProductInfo prodInfo)
        {
            // Only productInfo is replaced; the wrapper keeps the key fetched in Initialize.
            this.productInfo = prodInfo;
            Task<HashSet<string>> eventListTask = GetEngagementEvents();
            Task<bool> validEngageTask = HasValidEngagement();

            // Both requests were started before this await, so they run concurrently.
            eventsList = await eventListTask;

            bool isSurveyDue = CheckForSurvey();

            Task<bool> init = validEngageTask;

            surveyInfo = GetSurveyUrl();

            // Result blocks until the engagement check finishes; the tracking event fires only
            // when both it and CheckForSurvey are true.
            if (init.Result)
            {
                if (isSurveyDue)
                {
                    CeipTracker.TrackEvent(CeipTracker.FAMILY_HEIMDALL, CeipTracker.ACTION_SURVEY_APPEARED);
                }
            }
        }

        #endregion // Impl

        #region InternalMethods

        internal async Task<string> GetKey(string productLine, int buildEnv, string authToken = "")
        {
            // ConfigService rejects an empty productLine with ArgumentException.
            return await configService.GetProductKey(productLine, buildEnv, authToken);
        }

        internal async Task<HashSet<string>> GetActiveEngagementEvents(string productKey, string authToken)
        {
            return await configService.GetActiveEngagementEvents(productKey, authToken);
        }

        internal string GetSurveyParameters()
        {
            return api.GetSurveyScriptString();
        }

        #endregion // InternalMethods
    }
}
