namespace Selmevex.Core.License
{
    /// <summary>
    /// One product of a line-up: the entry that names it in a licence and the ProductBit mask it grants.
    /// </summary>
    public abstract class CoreProduct
    {
        public abstract string LicenseEntry { get; }

        public abstract int Bit { get; }
    }
}
