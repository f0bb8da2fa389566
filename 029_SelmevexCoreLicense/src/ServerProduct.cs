/*
 * Base server product for the core_server entry; its 0x201 bit also grants MinimumAdapter.
 */
namespace Selmevex.Core.License
{
    public class ServerProduct : CoreProduct
    {
        public override int Bit { get { return ProductBit.ServerProduct | ProductBit.MinimumAdapter; } }

        public override string LicenseEntry { get { return "core_server"; } }
    }
}
