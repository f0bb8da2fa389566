/*
 * Holds the language and format values taken from the command line; each stays an empty string
 * when its argument is absent.
 */
namespace AnyCADPropertyMappingTool
{
    public class CommandLineParameter
    {
        public string Language {get; set;}
        public string Format { get; set; }

        public CommandLineParameter()
        {
            Language = string.Empty;
            Format = string.Empty;
        }
    }
}
