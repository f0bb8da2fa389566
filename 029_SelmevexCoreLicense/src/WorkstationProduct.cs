/*
 * Base workstation product for core_workstation; its 0x204 bit lacks the Exchange bit that the
 * critical bits require.
 */
namespace Selmevex.Core.License
{
    public class WorkstationProduct : CoreProduct
    {
        public override string LicenseEntry { get { return "core_workstation"; } }
        public override int Bit { get { return ProductBit.WorkstationProduct | ProductBit.MinimumAdapter; } }
    }
}
