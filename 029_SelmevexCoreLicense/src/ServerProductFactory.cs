/*
 * Server edition of ProductFactory, using the server license folder under LicenseRootFolder with a
 * single Server.lic file, the CO-SVR-EN activation code pattern and the single critical server
 * bit. The constructor fills the base lookup maps from a six-product lineup, and Lineup and
 * CodeValidationRegex build new objects on every read.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Selmevex.Core.License
{
    [Obfuscation(Exclude = true)]
    class ServerProductFactory : ProductFactory
    {
        /// <summary>
        /// Adding a server product here is what lets UpdateBits resolve its license entry.
        /// </summary>
        [Obfuscation(Exclude = true)]
        class ServerProductLineup : List<CoreProduct>
        {

            public ServerProductLineup()
            {
                Add(new ServerProduct());
                Add(new ServerSubscriptionAdapter());
                Add(new ServerEnterpriseAdapter());
                Add(new ServerMBEWorksAdapter());
                Add(new ServerCatiaAdapter());
                Add(new ServerInventorAdapter());
            }
        }

        public override List<CoreProduct> Lineup
        {
            get
            {
                return new ServerProductLineup();
            }
        }

        public override string ProductEditionName
        {
            get
            {
                return LicenseMsg.ProductSelmevexCoreServer;
            }
        }

        public override string[] LicenseFilePaths
        {
            get
            {
                return new string[] { Path.Combine(LicenseFolderPath, "Server.lic") };
            }
        }
        public override string LicenseChangedEventName
        {
            get
            {
                // Differs from the workstation event name only in its second character.
                return "CS62B6D3CC-091B-419a-869D-32BAC9C7A6AD";
            }
        }

        public override ApplicationMode ApplicationMode
        {
            get
            {
                return ApplicationMode.CoreServer;
            }
        }
        public override string LicenseFolderPath
        {
            get
            {
                return string.Format("{0}\\Selmevex_Corporation\\License\\Server", ProductFactory.LicenseRootFolder);
            }
        }

        public ServerProductFactory()
        {
            UpdateDictionary();
        }
        public override int CriticalBits
        {
            get
            {
                // Only 0x001 is required, which the core_server entry supplies through its 0x201
                // bit.
                return ProductBit.ServerProduct;
            }
        }

        public override string ActivationCodeFormType
        {
            get
            {
                return "CO-SVR-EN";
            }
        }

        public override Regex CodeValidationRegex
        {
            get
            {
                // After the prefix, the code needs one or more of M, W, K, B or hyphen, then one
                // or more uppercase hex digits or hyphens up to the end.
                return new Regex("^CO-SVR-EN[MWKB-]+[A-F0-9-]+$");
            }
        }

        public override bool CanConnectToFloatingLicenseServer
        {
            get
            {
                return true;
            }
        }
    }
}
