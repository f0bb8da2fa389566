/*
 * Workstation-edition adapter products, each binding a license file entry to the ProductBit value
 * that UpdateBits ORs in when that entry is present.
 */
namespace Selmevex.Core.License
{
    public class WorkstationExchangeAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_exchange"; } }
        public override int Bit { get { return ProductBit.WorkstationExchangeAdapter; } }
    }

    /// <summary>
    /// Bit 0x018 includes the Exchange bit 0x008, so a professional entry alone satisfies the
    /// exchange part of the workstation critical bits.
    /// </summary>
    public class WorkstationProfessionalAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_professional"; } }
        public override int Bit { get { return ProductBit.WorkstationProfessionalAdapter; } }
    }

    /// <summary>
    /// Bit 0x038 also covers the Professional and Exchange bits, which ProductEditionName relies on
    /// when it ranks editions.
    /// </summary>
    public class WorkstationEnterpriseAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_enterprise"; } }
        public override int Bit { get { return ProductBit.WorkstationEnterpriseAdapter; } }
    }

    /// <summary>
    /// Uses 0x080, shared with the server and common MBEWorks constants.
    /// </summary>
    public class WorkstationMBEWorksAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_mbeworks"; } }
        public override int Bit { get { return ProductBit.WorkstationMBEWorksAdapter; } }
    }

    public class WorkstationCatiaAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_catia"; } }
        public override int Bit { get { return ProductBit.CatiaAdapter; } }
    }

    public class WorkstationInventorAdapter : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation_adapter_inventor"; } }
        public override int Bit { get { return ProductBit.InventorAdapter; } }
    }

    /// <summary>
    /// Uses the same 0x400 bit as the server subscription adapter, under a different entry name.
    /// </summary>
    public class WorkstationSubscriptionAdapter : CoreProduct
    {
        public const string LICENTRY = "core_workstation_subscription";

        public override string LicenseEntry { get { return LICENTRY; } }
        public override int Bit { get { return ProductBit.SubscriptionAdapter; } }
    }
}
