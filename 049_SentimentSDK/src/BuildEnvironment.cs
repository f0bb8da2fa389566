/*
 * Integer codes for build environments; zero marks an unknown environment.
 */
namespace SentimentSDK
{
    public enum BuildEnvironment
    {
        Unknown = 0,
        Production = 1,
        Staging = 2,
        Development = 3,
        Integration = 4
    }
}
