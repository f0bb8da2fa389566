/*
 * Integer bit masks for each product and adapter; license entries map to these values, which are
 * OR-ed into one license mask that the factories then test.
 */
namespace Selmevex.Core.License
{
    public static class ProductBit
    {
        public const int None = 0x000;

        public const int ServerProduct = 0x001;
        public const int ServerMBEWorksAdapter = 0x080;
        public const int WorkstationProduct = 0x004;

        public const int WorkstationExchangeAdapter = 0x008;
        /// <summary>
        /// Tiers are built by addition: this one is 0x008 + 0x010 = 0x018 and the next is 0x038, so
        /// each higher workstation tier also carries the lower tiers' bits; ServerEnterpriseAdapter
        /// also resolves to 0x038.
        /// </summary>
        public const int WorkstationProfessionalAdapter = WorkstationExchangeAdapter + 0x010;
        public const int WorkstationEnterpriseAdapter = WorkstationProfessionalAdapter + 0x020;

        public const int ServerEnterpriseAdapter = WorkstationProfessionalAdapter + 0x020; 

        /// <summary>
        /// These two names share the value 0x080 with ServerMBEWorksAdapter.
        /// </summary>
        public const int CommonMBEWorksAdapter = 0x080;
        public const int WorkstationMBEWorksAdapter = 0x080;

        public const int MinimumAdapter = 0x200;
        public const int SubscriptionAdapter = 0x400;
        public const int NXAdapter = 0x800;
        public const int CreoAdapter = 0x1000;
        public const int SDKAdapter = 0x2000;
        public const int CatiaAdapter = 0x4000;
        public const int InventorAdapter = 0x8000;

        public const int ImportFormats = 0xD8B8;
        public const int ExportFormats = 0xD8B8;
    }
}
