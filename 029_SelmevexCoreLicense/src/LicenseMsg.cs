/*
 * Holds the fixed English texts used in licence messages and as product display names, each
 * returned by a read-only property.
 */
namespace Selmevex.Core.License
{
    /// <summary>
    /// Texts of the licence messages and product names.
    /// </summary>
    internal static class LicenseMsg
    {
        /// <summary>
        /// {0} is a composite-format placeholder; the caller fills it with string.Format,
        /// presumably with a product name.
        /// </summary>
        internal static string ActivationCodeProductMismatch { get { return "The activation code is not a code of {0}."; } }
        internal static string InvalidActivationCode { get { return "The activation code is not valid."; } }
        internal static string ProductSelmevexCoreServer { get { return "Selmevex Core Server"; } }
        internal static string ProductSelmevexCoreWorkstationExchange { get { return "Selmevex Core Workstation Exchange"; } }
        internal static string ProductSelmevexCoreWorkstationProfessional { get { return "Selmevex Core Workstation Professional"; } }
        internal static string ProductSelmevexCoreWorkstationEnterprise { get { return "Selmevex Core Workstation Enterprise"; } }
    }
}
