// Stand-in for the ribbon control library: the product's profile for the communication center, kept as given.
namespace Autodesk.Internal.InfoCenter
{
    public class ProductProfile
    {
        public string ProductName { get; set; }

        public string ProductNameVersion { get; set; }

        public string ProductLine { get; set; }

        public string Release { get; set; }

        public string SerialNumber { get; set; }

        public string Locale { get; set; }

        public string ProductPath { get; set; }

        public string ProductMsiGuid { get; set; }

        public string ProductHKCUPath { get; set; }

        public string ProductHKLMPath { get; set; }

        public string UserDataFilePath { get; set; }
    }
}
