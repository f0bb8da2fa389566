/*
 * Talks to the engagement endpoint over HTTP GET requests that carry all their data in query
 * strings. The product key fixes the session id at construction. Initialize then runs Identify,
 * which may store the returned aptrinsic id, and SessionInitialize, which alone sets
 * IsInitialized. Custom events, peeks and the rule fetch all return early until IsInitialized is
 * true. The productInfo map is built in Initialize, stamped by each custom event and serialized
 * into the survey script. Every request uses a new HttpClient, and BuildUrl does no encoding, so
 * callers must encode values first.
 */
using SentimentSDK.WebUtils;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Extension = System.Text.Json;

namespace SentimentSDK.Gainsight
{
    internal class PxApiWrapper
    {
        /// <summary>
        /// Null until Initialize runs; it holds the user attributes plus the build and session ids,
        /// and SendCustomEvent adds product_dt to it in place.
        /// </summary>
        private Dictionary<string, string>? productInfo;
        // The setting SENTIMENTSDK_ENGAGEMENT_URL (environment) points the service elsewhere.
        private static string gainsightUrl => Environment.GetEnvironmentVariable("SENTIMENTSDK_ENGAGEMENT_URL") ?? "https://esp.aptrinsic.com/rte/v1/";
        /// <summary>
        /// Set true only by a successful SessionInitialize, and never reset.
        /// </summary>
        public bool IsInitialized { get; private set; } 

        /// <summary>
        /// Set true by the first successful Peek, and never set back to false.
        /// </summary>
        public bool HasEngagement { get; private set; }
        public string SessionId { get; private set; } = "";

        private readonly string productKey = "";
        /// <summary>
        /// Empty until Identify succeeds; while it is empty, BuildQueryParams sends SessionId as
        /// ai.
        /// </summary>
        private string aptrinsicId = "";

        public PxApiWrapper(string productKey)
        {
            this.productKey = productKey;

            // Computed once; all later requests from this instance reuse it.
            InitializeSessionId();
        }

        /// <summary>
        /// Identify runs before SessionInitialize so the session request already carries the
        /// aptrinsic id in ai. Identify's result is not checked, so SessionInitialize still runs
        /// when Identify returns false.
        /// </summary>
        public async Task<bool> Initialize(string oxygenId, bool adpUnsubscribed, string adpSessionId, string lang, string buildId, string licUsage, string licModel)
        {
            var userAttributes = new Dictionary<string, string>()
            {
                {"product_contact_preference_unsubscribed", adpUnsubscribed.ToString()},
                {"product_product_language", lang},
                {"product_entitlement_usage", licUsage},
                {"product_entitlement_model", licModel}
            };

            // The same attributes plus the build id and ADP session id form productInfo, which is
            // sent with every later payload and written into the survey script.
            productInfo = new Dictionary<string, string>(userAttributes)
            {
                {"product_build_id", buildId},
                {"product_adp_session_id", adpSessionId}
            };

            LogManager.Log.ForContext<PxApiWrapper>().Debug("Initializing session for user: {UserId}", oxygenId);
            LogManager.Log.ForContext<PxApiWrapper>().Debug("Global Context: {globalContextObect}", productInfo);
            
            //Identify
            try
            {
                await Identify(oxygenId, customUserAttributes: userAttributes);
                await SessionInitialize();
            }
            catch (Exception ex)
            {
                // Exceptions, such as network failures, are logged and swallowed; the caller sees
                // only IsInitialized.
                LogManager.Log.ForContext<PxApiWrapper>().Error(ex.Message);
            }

            return IsInitialized;
        }

        public async Task<bool> SendEvent(string commandName, Dictionary<string, string>? commandAttributes = null)
        {
            LogManager.Log.ForContext<PxApiWrapper>().Debug("USER_EVENT: {commandName} with ATTRIBUTES: {commandAttributes}", commandName, commandAttributes);

            // The peek runs only after an event is delivered, and its result is not returned; the
            // caller learns only the event outcome.
            var success = await SendCustomEvent(commandName, commandAttributes);
            if(success)
            {
                await Peek();
            }
            return success;
        }

        /// <summary>
        /// Sends the same request as the peek after an event; it returns false before
        /// initialization.
        /// </summary>
        internal async Task<bool> HasValidEngagement()
        {
            return await Peek();
        }

        /*
         * Low level methods to be used internally to communicate with Gainsight
         */
        private async Task<bool> Identify(string oxygenId, Dictionary<string, string>? customUserAttributes = null)
        {
            // Here ai is still SessionId unless an earlier Identify stored an id.
            var queryParams = BuildQueryParams();

            GainsightPayload identifyPayload = new IdentifyPayload(oxygenId, customUserAttributes, productInfo);
            // Add is safe because BuildQueryParams never contains ep or et.
            queryParams.Add("ep", UrlEncode(identifyPayload.GetJsonSerializedString()));

            queryParams.Add("et", "identify");

            PxIdentityResponse? pxResponse = null;
            LogManager.Log.ForContext<PxApiWrapper>().Debug("Identify() request started.");

            // The URL is built with the sdk_command resource and the payload in ep; the response
            // and its content are disposed after reading.
            using (HttpResponseMessage response = await new HttpClient().GetAsync(BuildGainsightUrl("sdk_command", queryParams)).ConfigureAwait(false))
            {
                using (HttpContent content = response.Content)
                {
                    LogManager.Log.ForContext<PxApiWrapper>().Debug("Identify() response received with HTTP status code: {StatusCode}.", (int)response.StatusCode);
                    var body = await content.ReadAsStringAsync();

                    // An OK reply with a body is parsed; any other status gets an empty response,
                    // and copying that status into it makes the check below fail.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (!string.IsNullOrEmpty(body))
                            pxResponse = Extension.JsonSerializer.Deserialize<PxIdentityResponse>(body);
                    }
                    else
                    {
                        pxResponse = new PxIdentityResponse();
                    }

                    // On OK with an empty body pxResponse is still null at this point, so it is
                    // left unset and Identify returns false.
                    if (pxResponse != null)
                        pxResponse.StatusCode = response.StatusCode;
                }
            }

            // Example: a 200 reply of {"ai":"X"} stores X; a 500, or a 200 with an empty body,
            // returns false and keeps the old id.
            if (pxResponse != null && pxResponse.StatusCode == HttpStatusCode.OK)
            {
                this.aptrinsicId = pxResponse.Ai;
                return true;
            }

            return false;
        }

        private async Task<bool> SessionInitialize()
        {
            Dictionary<string, string> queryParams = BuildQueryParams();

            GainsightPayload identifyPayload = new SessionInitializePayload(productInfo);
            PxIdentityResponse? pxResponse = null;

            queryParams.Add("ep", UrlEncode(identifyPayload.GetJsonSerializedString()));

            // The indexer adds the key, since BuildQueryParams has no key named et.
            queryParams["et"] = "sessionInitialized";

            LogManager.Log.ForContext<PxApiWrapper>().Debug("SessionInitialize() request started.");
            
            using (HttpResponseMessage response = await new HttpClient().GetAsync(BuildGainsightUrl("sdk_command", queryParams)).ConfigureAwait(false))
            {
                using (HttpContent content = response.Content)
                {                    
                    LogManager.Log.ForContext<PxApiWrapper>().Debug("SessionInitialize() response received with HTTP status code: {StatusCode}.", (int)response.StatusCode);
                    
                    var body = await content.ReadAsStringAsync();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (!string.IsNullOrEmpty(body))
                            pxResponse = Extension.JsonSerializer.Deserialize<PxIdentityResponse>(body);
                    }
                    else
                    {
                        pxResponse = new PxIdentityResponse();
                    }

                    // Returning true needs status 200 and a non-empty body that parses to an
                    // object.
                    if (pxResponse != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        IsInitialized = true;
                        return true;
                    }
                }
            }

            return false;
        }

        private async Task<bool> SendCustomEvent(string commandName, Dictionary<string, string>? commandAttributes = null)
        {
            // This check also guards productInfo, which is set before IsInitialized can become
            // true.
            if (!IsInitialized)
                return false;

            Dictionary<string, string> queryParams = BuildQueryParams();
            PxIdentityResponse? pxResponse = null;

            queryParams["et"] = "custom";
            queryParams["cet"] = UrlEncode(commandName);
            // Stamps the current Unix time in milliseconds into the shared map, so the value also
            // appears in later payloads and in GetSurveyScriptString.
            productInfo["product_dt"] = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
            CustomEventPayload identifyPayload = new CustomEventPayload(commandAttributes, productInfo);

            queryParams["ep"] = UrlEncode(identifyPayload.GetJsonSerializedString());
            
            LogManager.Log.ForContext<PxApiWrapper>().Debug("SendCustomEvent() request started.");
            
            using (HttpResponseMessage response = await new HttpClient().GetAsync(BuildGainsightUrl("sdk_command", queryParams)).ConfigureAwait(false))
            {
                using (HttpContent content = response.Content)
                {
                    LogManager.Log.ForContext<PxApiWrapper>().Debug("SendCustomEvent() response received with HTTP status code: {StatusCode}.", (int)response.StatusCode);
                    
                    var body = await content.ReadAsStringAsync();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (!string.IsNullOrEmpty(body))
                            pxResponse = Extension.JsonSerializer.Deserialize<PxIdentityResponse>(body);
                    }
                    else
                    {
                        pxResponse = new PxIdentityResponse();
                    }

                    if (pxResponse != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        private async Task<bool> Peek()
        {
            if (!IsInitialized)
                return false;

            // Only the session and aptrinsic ids are sent; while aptrinsicId is empty, ai is an
            // empty string here, unlike in BuildQueryParams.
            Dictionary<string, string> queryParams = new Dictionary<string, string>()
            {
                { "s", UrlEncode(SessionId) },
                { "ai", UrlEncode(aptrinsicId) }
            };

            // Each peek gets a fresh client carrying the User-Agent from BuildQueryHeaders.
            Dictionary<string, string> queryHeaders = BuildQueryHeaders();
            HttpClient client = new HttpClient();
            if (queryHeaders != null)
            {
                foreach (KeyValuePair<string, string> header in queryHeaders)
                {
                    client.DefaultRequestHeaders.Add(header.Key, header.Value);
                }
            }

            LogManager.Log.ForContext<PxApiWrapper>().Debug("Peek() request started.");
            
            using (HttpResponseMessage response = await client.GetAsync(BuildGainsightUrl("engagements/peek", queryParams)).ConfigureAwait(false))
            {
                LogManager.Log.ForContext<PxApiWrapper>().Debug("Peek() response received with HTTP status code: {StatusCode}.", (int)response.StatusCode);

                // Only the status matters; the body is never read.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    this.HasEngagement = true;
                    return true;
                }
            }

            return false;
        }

        private void InitializeSessionId()
        {
            long unixTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // Next's upper bound is exclusive, so randomNo falls in 10000000..99999998 and always
            // has eight digits; key K gives K-<ms>-12345678.
            int randomNo = new Random().Next(10000000, 99999999);

            SessionId = $"{productKey}-{unixTimestamp}-{randomNo}";
        }

        public async Task<HashSet<string>> GetEngagementEvents()
        {
            HashSet<string> response = new HashSet<string>();
            // Before initialization, returns an empty set without making a request.
            if (!IsInitialized)
                return response;

            string resource = "engagement/rules";
            Dictionary<string, string> queryParams = BuildQueryParams();
            // Asks for the custom-event rules only.
            queryParams.Add("t", "CUSTOM_EVENTS");
            string url = BuildGainsightUrl(resource, queryParams);
            HttpRequestMessage request = new HttpRequestMessage()
            {
                RequestUri = new Uri(url),
                Method = HttpMethod.Get
            };
            
            LogManager.Log.ForContext<PxApiWrapper>().Debug("GetConfigurationData() request to Gainsight started.");
            using (var client = new HttpClient())
            using (HttpResponseMessage message = await client.SendAsync(request))
            {
                using (HttpContent content = message.Content)
                {
                    LogManager.Log.ForContext<PxApiWrapper>().Debug("GetConfigurationData() response received with HTTP status code: {StatusCode}.", (int)message.StatusCode);
                    
                    // A non-OK status or an empty body leaves the set empty; names from
                    // customEvents are added, and duplicates are kept once.
                    if (message.StatusCode == HttpStatusCode.OK)
                    {
                        var jsonResponse = await content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(jsonResponse))
                        {
                            PxEngagementConfigResponse? configResponse = Extension.JsonSerializer.Deserialize<PxEngagementConfigResponse>(jsonResponse);
                            if (configResponse != null)
                            {
                                foreach (var customEvent in configResponse.CustomEvents)
                                {
                                    // Only Name is read; Properties are ignored.
                                    response.Add(customEvent.Name);
                                }
                            }
                        }
                    }
                }
            }

            return response;
        }


        /*
         * URL builder methods
         */
        internal Dictionary<string, string> BuildQueryParams()
        {
            // A new map is built on each call, so callers may add keys freely. Only p, v, s and ai
            // vary; the fixed values include text that is already encoded, because BuildUrl
            // inserts values as they are.
            return new Dictionary<string, string>()
            {
                { "p", productKey },
                { "vt", "2" },
                { "v", SessionId },
                { "s", SessionId },
                { "ai", string.IsNullOrEmpty(aptrinsicId) ? SessionId : aptrinsicId },
                { "rf", "" },
                { "sc", "https%3A%2F%2F" },
                { "ho", "www.autodesk.com" },
                { "q", "" },
                { "ha", "" },
                { "sch", "430" },
                { "scw", "1440" },
                { "pa", "%2Fproducts%2Finventor%2Foverview" },
                { "pt", "Inventor%20%7C%20Mechanical%20Design%20And%203D%20CAD%20Software%20%7C%20Autodesk" },
                { "cb", "1567727498996-6756" }
            };
        }

        /// <summary>
        /// Applied only by Peek.
        /// </summary>
        internal Dictionary<string, string> BuildQueryHeaders()
        {
            return new Dictionary<string, string>()
            {
                { "User-Agent", "Mozilla/5.0 (Macintosh; Intel Mac OS X 10_14_5) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/76.0.3809.100 Safari/537.36" }
            };
        }

        internal string UrlEncode(string plainString)
        {
            return WebUtility.UrlEncode(plainString);
        }

        internal string BuildGainsightUrl(string resource, Dictionary<string, string> queryParams)
        {
            return BuildUrl(gainsightUrl, resource, queryParams);
        }

        internal string BuildUrl(string url, string resource, Dictionary<string, string> queryParams)
        {
            // Joins key=value pairs with & in the dictionary's enumeration order; base B, resource
            // r and {a:1, b:2} give Br?a=1&b=2, and an empty map adds no question mark.
            string completeUrl = $"{url}{resource}";

            if (queryParams.Count > 0)
                completeUrl += "?";

            int queryParam = 1;
            foreach (var param in queryParams)
            {
                completeUrl += param.Key + "=" + param.Value;

                // The counter stops an & from being added after the last pair.
                if (queryParam < queryParams.Count)
                {
                    completeUrl += "&";
                }

                queryParam++;
            }

            return completeUrl;
        }

        public string GetSurveyScriptString()
        {
            // A null productInfo serializes as null, so before Initialize the first call reads
            // aptrinsic('set', 'globalContext', null);.
            var parametersString = System.Text.Json.JsonSerializer.Serialize(productInfo);

            var globalContextScript = "aptrinsic('set', 'globalContext', " + parametersString + ");";
            // The session and aptrinsic ids are placed between single quotes as they are, with no
            // escaping.
            var initializeScript = $"aptrinsic('initWithExternalState', '{SessionId}', '{aptrinsicId}');";
            return globalContextScript + initializeScript;
        }
    }
}
