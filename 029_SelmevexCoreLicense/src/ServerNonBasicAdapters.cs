/*
 * Server-edition adapter products, each pairing a license file entry name with the ProductBit
 * value that UpdateBits ORs into the license mask when that entry appears.
 */
namespace Selmevex.Core.License
{
    /// <summary>
    /// Its bit, ProductBit.ServerEnterpriseAdapter, resolves to 0x038.
    /// </summary>
    public class ServerEnterpriseAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_server_adapter_enterprise"; } }
        public override int Bit { get { return ProductBit.ServerEnterpriseAdapter; } }
    }

    /// <summary>
    /// Uses 0x080, the same bit as the workstation MBEWorks adapter.
    /// </summary>
    public class ServerMBEWorksAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_server_adapter_mbeworks"; } }
        public override int Bit { get { return ProductBit.ServerMBEWorksAdapter; } }
    }

    public class ServerCatiaAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_server_adapter_catia"; } }
        public override int Bit { get { return ProductBit.CatiaAdapter; } }
    }

    public class ServerInventorAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_server_adapter_inventor"; } }
        public override int Bit { get { return ProductBit.InventorAdapter; } }
    }

    /// <summary>
    /// Exposes the entry name as a compile-time constant that can be used without an instance.
    /// </summary>
    public class ServerSubscriptionAdapter : CoreProduct
    {
        public const string LICENTRY = "core_server_subscription";

        public override string LicenseEntry { get { return LICENTRY; } }
        public override int Bit { get { return ProductBit.SubscriptionAdapter; } }
    }
}
