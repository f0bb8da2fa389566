/*
 * Workstation edition of ProductFactory, using one Workstation.lic file in the workstation license
 * folder, an activation code pattern with an EX, PR or EN edition tag, and critical bits that
 * require both the workstation bit and the exchange-level bit. Its edition name is derived from
 * the current machine license mask, so it depends on MachineLicenseInfo.Instance having its bits
 * loaded. The constructor fills the base lookup maps.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Selmevex.Core.License
{
    [Obfuscation(Exclude = true)]
    class WorkstationProductFactory : ProductFactory
    {
        /// <summary>
        /// Holds eight products with distinct entries, so their order does not change the resulting
        /// mask, because UpdateBits only ORs bits.
        /// </summary>
        [Obfuscation(Exclude = true)]
        class WorkstationProductLineup : List<CoreProduct>
        {
            public WorkstationProductLineup()
            {
                Add(new WorkstationProduct());
                Add(new WorkstationSubscriptionAdapter());

                Add(new WorkstationMBEWorksAdapter());
                Add(new WorkstationEnterpriseAdapter());
                Add(new WorkstationProfessionalAdapter());
                Add(new WorkstationExchangeAdapter());

                Add(new WorkstationCatiaAdapter());
                Add(new WorkstationInventorAdapter());
            }
        }

        public override List<CoreProduct> Lineup
        {
            get
            {
                return new WorkstationProductLineup();
            }
        }

        public override string ProductEditionName
        {
            get
            {
                // Tests the widest tier first: Enterprise 0x038 needs all three tier bits and
                // Professional 0x018 needs two, while anything else, even a mask without the
                // Exchange bit, is named Exchange. For example, mask 0x21C contains 0x018 but not
                // 0x038, so it reports Professional.
                var info = MachineLicenseInfo.Instance;
                if ((info.Bit & ProductBit.WorkstationEnterpriseAdapter) == ProductBit.WorkstationEnterpriseAdapter)
                    return LicenseMsg.ProductSelmevexCoreWorkstationEnterprise;

                if (
                    (info.Bit & ProductBit.WorkstationProfessionalAdapter) ==
                    ProductBit.WorkstationProfessionalAdapter)
                    return LicenseMsg.ProductSelmevexCoreWorkstationProfessional;

                return LicenseMsg.ProductSelmevexCoreWorkstationExchange;
            }
        }


        public override string LicenseFolderPath
        {
            get
            {
                return string.Format("{0}\\Selmevex_Corporation\\License\\Workstation", ProductFactory.LicenseRootFolder);
            }
        }


        public override string[] LicenseFilePaths
        {
            get
            {
                return new[] { Path.Combine(LicenseFolderPath, "Workstation.lic") };
            }
        }
        public override string LicenseChangedEventName
        {
            get
            {
                return "CW62B6D3CC-091B-419a-869D-32BAC9C7A6AD";
            }
        }


        public override bool CanConnectToFloatingLicenseServer
        {
            get
            {
                return true;
            }
        }

        public override int CriticalBits
        {
            get
            {
                // 0x004 | 0x008 = 0x00C; the core_workstation entry gives only 0x204, so an
                // exchange, professional or enterprise entry must also appear.
                return ProductBit.WorkstationProduct | ProductBit.WorkstationExchangeAdapter;
            }
        }

        public override string ActivationCodeFormType
        {
            get
            {
                return "CO-WS-";
            }
        }

        public override Regex CodeValidationRegex
        {
            get
            {
                // EX, PR or EN must follow the CO-WS- prefix, while ActivationCodeFormType holds
                // only the prefix.
                return new Regex("^CO-WS-(EX|PR|EN)[MWKB-]+[A-F0-9-]+$");
            }
        }

        public override ApplicationMode ApplicationMode
        {
            get
            {
                return ApplicationMode.CoreWorkstation;
            }
        }

        public WorkstationProductFactory()
        {
            UpdateDictionary();
        }
    }
}
