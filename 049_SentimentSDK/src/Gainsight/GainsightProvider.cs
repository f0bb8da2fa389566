/*
 * Builds JSON payloads whose subclasses add user (usf) or event (epr) fields to a shared gco map,
 * and adapts PxApiWrapper to ISentimentProvider. Each payload type copies its dictionaries and
 * replaces null with empty ones, so serialization always emits its sections. GainsightProvider
 * forwards initialization, event sending and engagement queries to its wrapper. It catches
 * exceptions, logs their message and returns false or an empty set instead of throwing.
 */
using System.Text.Json.Serialization;

namespace SentimentSDK.Gainsight;

/// <summary>
/// Serialize is called with the static type GainsightPayload, so these entries are what let
/// subclass fields such as usf and epr be written; a new subclass needs its own entry.
/// </summary>
[JsonDerivedType(typeof(IdentifyPayload))]
[JsonDerivedType(typeof(CustomEventPayload))]
[JsonDerivedType(typeof(SessionInitializePayload))]
internal class GainsightPayload
{
    /// <summary>
    /// This is a public field, so JsonInclude is needed for the serializer to write it.
    /// </summary>
    [JsonInclude, JsonPropertyName("gco")]
    public Dictionary<string, string>? GlobalContextAttributes;

    /// <summary>
    /// Returns indented JSON with null members omitted, or an empty string when
    /// GlobalContextAttributes is null or serialization throws a JsonException. The subclass
    /// constructors all set that map, so for them only the exception path gives an empty string.
    /// </summary>
    public string GetJsonSerializedString()
    {
        var payloadreSerializedJson = "";
        var serializeOptions = new System.Text.Json.JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        try
        {
            if (this.GlobalContextAttributes != null)
            {
                payloadreSerializedJson = System.Text.Json.JsonSerializer.Serialize(this, serializeOptions);
            }
        }
        catch (System.Text.Json.JsonException ex)
        {
            Console.WriteLine($"An error occurred: {ex.Message}");
        }

        return payloadreSerializedJson;
    }
}

internal class UserInfoJsonObject
{

    [JsonInclude, JsonPropertyName("customAttributes")]
    public Dictionary<string, string>? CustomAttributes { get; set; }

    [JsonInclude, JsonPropertyName("ide")]
    public string UserId { get; set; } = "";

    /// <summary>
    /// An empty or null userId becomes an empty string, and the attribute map is copied so later
    /// changes by the caller do not reach the payload.
    /// </summary>
    public UserInfoJsonObject(string userId, Dictionary<string, string>? customAttributes)
    {
        if (string.IsNullOrEmpty(userId))
        {
            UserId = "";
        }
        else
        {
            UserId = userId;
        }

        if (customAttributes == null)
        {
            CustomAttributes = new Dictionary<string, string>();
        }
        else
        {
            CustomAttributes = new Dictionary<string, string>(customAttributes);
        }

    }
}

internal class IdentifyPayload : GainsightPayload
{

    [JsonInclude, JsonPropertyName("usf")]
    public UserInfoJsonObject? UserField { get; set; }

    public IdentifyPayload(string userId, Dictionary<string, string>? customAttributes,
        Dictionary<string, string>? globalContextAttributes)

    {
        UserField = new UserInfoJsonObject(userId, customAttributes);
        if (globalContextAttributes == null)
        {
            GlobalContextAttributes = new Dictionary<string, string>();
        }
        else
        {
            GlobalContextAttributes = new Dictionary<string, string>(globalContextAttributes);

        }
    }
}

internal class CustomEventPayload : GainsightPayload
{
    [JsonInclude, JsonPropertyName("epr")]
    public Dictionary<string, string> CustomAttributes { get; set; }

    public CustomEventPayload(Dictionary<string, string>? customAttributes,
        Dictionary<string, string>? globalContextAttributes)
    {
        if (customAttributes == null)
        {
            this.CustomAttributes = new Dictionary<string, string>();
        }
        else
        {
            this.CustomAttributes = new Dictionary<string, string>(customAttributes);
        }

        if (globalContextAttributes == null)
        {
            GlobalContextAttributes = new Dictionary<string, string>();
        }
        else
        {
            GlobalContextAttributes = new Dictionary<string, string>(globalContextAttributes);
        }
    }
}

internal class SessionInitializePayload : GainsightPayload
{
    public SessionInitializePayload(Dictionary<string, string>? globalContextPayload)
    {
        if (globalContextPayload == null)
        {
            GlobalContextAttributes = new Dictionary<string, string>();
        }
        else
        {
            GlobalContextAttributes = new Dictionary<string, string>(globalContextPayload);
        }
    }
}

internal class GainsightProvider : ISentimentProvider
{
    public string UserId { get; set; }


    public PxApiWrapper apiWrapper;
    private readonly string FeedbackUrl = "https://engagement-static.autodesk.com/";

    public GainsightProvider(string productKey)
    {
        // The product key is appended as the prodId query parameter, so each provider instance
        // carries its own survey address.
        FeedbackUrl = FeedbackUrl + "?prodId=" + productKey;
        apiWrapper = new PxApiWrapper(productKey);
    }

    /// <summary>
    /// True while the wrapper's HasEngagement flag is set; ProcessEvent reads it right after
    /// sending an event.
    /// </summary>
    public bool CheckForSurvey()
    {
        return apiWrapper.HasEngagement;
    }

    public Task<bool> HasValidEngagement()
    {
        return apiWrapper.HasValidEngagement();
    }

    public SurveyInfo? GetSurveyUrl()
    {

        // Returns null when no engagement is flagged, so callers should check CheckForSurvey
        // first, as ProcessEvent does.
        return apiWrapper.HasEngagement ? new SurveyInfo
        {
            SurveyURL = FeedbackUrl,
            SurveyScript = apiWrapper.GetSurveyScriptString()
        } : null;
    }

    public async Task<bool> Initialize(string userId, ProductInfo prodInfo)
    {
        try
        {
            // Of the ProductInfo fields, only ProductName is not passed on.
            return await apiWrapper.Initialize(userId, false, prodInfo.AdpSessionId,
            prodInfo.Language, prodInfo.Build, prodInfo.LicenseUsage, prodInfo.LicenseModel);

        }
        catch (Exception e)
        {
            LogManager.Log.ForContext<GainsightProvider>().Error(e.Message);
            return false;
        }
    }

    public async Task<HashSet<string>> GetEngagementEvents()
    {
        try
        {
            return await apiWrapper.GetEngagementEvents();
        }

        catch (Exception ie)
        {
            LogManager.Log.ForContext<GainsightProvider>().Error(ie.Message);
            // An empty set means ConfigurationManager allows no events, so every later event is
            // dropped.
            return new HashSet<string>();
        }
    }

    public async Task<bool> SendEvent(EventData eventData)
    {
        try
        {
            return await apiWrapper.SendEvent(eventData.EventId, eventData.Properties);
        }
        catch (Exception e)
        {
            LogManager.Log.ForContext<GainsightProvider>().Error(e.Message);
            return false;
        }
    }

}
