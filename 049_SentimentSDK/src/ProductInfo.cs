/*
 * Product details supplied by the host; GainsightProvider passes all of them except ProductName to
 * its API wrapper.
 */
namespace SentimentSDK;

public class ProductInfo
{
    public string AdpSessionId { get; set; } = "";
    public string ProductName { get; set; } = "";
    public string Language { get; set; } = "";
    public string Build { get; set; } = "";
    public string LicenseUsage { get; set; } = "";
    public string LicenseModel { get; set; } = "";

}
