namespace Selmevex.Core.License
{
    /// <summary>
    /// The licence state of this machine: its application mode, the ProductBit mask its licence grants
    /// (none until the licence manager grants bits; nothing here grants any), the activation code entered
    /// and the floating licence server.
    /// </summary>
    public class MachineLicenseInfo
    {
        public static MachineLicenseInfo Instance { get; } = new MachineLicenseInfo();

        public ApplicationMode ApplicationMode { get; set; }

        public int Bit { get; internal set; }

        public string ActivationCode { get; set; } = "";

        public string FloatingLicenseHost { get; set; } = "";

        public int FloatingLicensePort { get; set; }

        /// <summary>
        /// The factory of the product line that the application mode names; null for other modes.
        /// </summary>
        public ProductFactory ProductFactory
        {
            get
            {
                switch (ApplicationMode)
                {
                    case ApplicationMode.CoreServer:
                        return new ServerProductFactory();
                    case ApplicationMode.CoreWorkstation:
                        return new WorkstationProductFactory();
                    default:
                        return null;
                }
            }
        }
    }
}
