/*
 * Fixed web addresses: a forum page for reports, and one panel base address for each of the debug,
 * staging and production environments.
 */
namespace SharedViews
{
    static class URLS
    {
        public const string reportToAutodesk = "https://forums.exampleco.example/t5/inventor-forum/bd-p/78";

        public const string Debug       = "https://sharedviewspanel-dev.exampleco.example";
        public const string Staging     = "https://sharedviewspanel-staging.exampleco.example";
        public const string Prod        = "https://sharedviewspanel.exampleco.example";
    }
}
