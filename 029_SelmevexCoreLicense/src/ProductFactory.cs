/*
 * Abstract base for one product edition's licensing: subclasses supply the lineup, license file
 * paths, critical bits and activation code pattern, while the base maps license file entries to
 * bit masks, writes license text to disk and checks activation codes. A subclass constructor must
 * call UpdateDictionary before UpdateBits can resolve any entry, and several members read the
 * shared MachineLicenseInfo.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Selmevex.Core.License
{
    //the ProductFactory package contains many files. See ProductFactory.cs, ServerProduct.cs, ServerNonBasicAdapters.cs, WorkstationProduct.cs and WorkstationNonBasicAdapters.cs
    public abstract class ProductFactory
    {
        #region Fields

        /// <summary>
        /// Static and writable, so changing it moves the license folder of every factory that
        /// builds its path from it.
        /// </summary>
        public static string LicenseRootFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Keyed by each product's LicenseEntry, and empty until UpdateDictionary runs.
        /// </summary>
        private readonly Dictionary<string, int> LicEntryToBit = new Dictionary<string, int>();
        private readonly Dictionary<string, Type> LicEntryToProductType = new Dictionary<string, Type>();

        #endregion

        #region Dto

        public abstract List<CoreProduct> Lineup { get; }

        public abstract string ProductEditionName { get; }

        #endregion

        #region License Folder

        public abstract string LicenseFolderPath { get; }
        public abstract string LicenseChangedEventName { get; }
        public abstract ApplicationMode ApplicationMode { get; }

        public bool DoesLicenseFileExist
        {
            get
            {
                foreach (var f in LicenseFilePaths)
                    if (File.Exists(f))
                        return true;
                return false;
            }
        }

        public abstract string[] LicenseFilePaths { get; }

        /// <summary>
        /// Ignores the text and returns the first path, so an empty LicenseFilePaths array makes
        /// this throw.
        /// </summary>
        public virtual string GetLicenseFilePathForLicenseText(string licenseText)
        {
            return LicenseFilePaths[0];
        }

        #endregion

        #region License

        public abstract int CriticalBits { get; }

        /// <summary>
        /// Create the license file by writing the connection parameters for the Core Server or Core Workstation
        /// to connect to the License Server.
        /// </summary>
        public virtual void WriteFloatingLicenseConnectionParameters()
        {
            // Writes a HOST line with the floating host and port, then an ISV line, through the
            // factory held by MachineLicenseInfo.Instance, which need not be this object.
            var info = MachineLicenseInfo.Instance;
            var text = string.Format(
                "HOST {0} ANY {1}",
                info.FloatingLicenseHost,
                info.FloatingLicensePort)
                + Environment.NewLine
                + "ISV selmevex";

            info.ProductFactory.WriteManualLicenseFile(text);
        }

        public virtual void UpdateFloatingLicenseSerivcePortNumbers(int flsRLMPortNumber, int flsSelmevexPortNumber)
        {
            throw new Exception("Port Numbers can only be updated for Floating License Server");
        }

        public void WriteManualLicenseFile(string licenseText)
        {
            if (string.IsNullOrEmpty(licenseText))
                throw new Exception("License text is empty");
            var filePath = GetLicenseFilePathForLicenseText(licenseText);
            // The StreamWriter constructor overwrites any existing file and throws if the folder
            // does not exist.
            using (var sw = new StreamWriter(filePath))
            {
                sw.WriteLine(licenseText);
                sw.Flush();
                sw.Close();
            }
        }

        public virtual void CheckLicenseConsistency(MachineLicenseInfo info)
        {
            // Every critical bit must be set: with CriticalBits 0x00C, mask 0x204 gives 0x004 and
            // throws, while mask 0x21C gives 0x00C and passes.
            if ((info.Bit & CriticalBits) != CriticalBits)
                throw new Exception("A valid license was not found");
        }

        public virtual bool CanConnectToFloatingLicenseServer { get { return false; } }
        #endregion

        #region Activation Code

        public abstract string ActivationCodeFormType { get; }
        public abstract Regex CodeValidationRegex { get; }

        /// <summary>
        /// A repeated LicenseEntry would overwrite the earlier product's bit and type.
        /// </summary>
        protected void UpdateDictionary()
        {
            foreach (var p in Lineup)
            {
                LicEntryToBit[p.LicenseEntry] = p.Bit;
                LicEntryToProductType[p.LicenseEntry] = p.GetType();
            }
        }
        /// <summary>
        /// Throws unless the code matches the edition pattern and its last two characters parse to
        /// the sum of the preceding characters' codes modulo 99.
        /// </summary>
        public void ValidateActivationCode()
        {
            var actCustomerID = MachineLicenseInfo.Instance.ActivationCode;

            if (
                !CodeValidationRegex.Match(actCustomerID).Success)
                throw new Exception(string
                    .Format(LicenseMsg.ActivationCodeProductMismatch, ProductEditionName));

            var clientCheckNumber = actCustomerID.Substring(
                actCustomerID.Length - 2 /*chk code length*/
                );
            var clientCheckNumberInt = 0;
            if (int.TryParse(clientCheckNumber, out clientCheckNumberInt))
            {
                var sum = 0;
                for (var index = 0;
                    index < actCustomerID.Length - 2 /*chk code length*/;
                    index++)
                    sum += (int)actCustomerID[index];
                // Example: preceding character codes totalling 1000 give 1000 % 99 = 10, so the
                // code must end in "10"; a trailing "07" parses to 7, and "99" can never match.
                var actualCheckSum = sum % 99;
                if (actualCheckSum == clientCheckNumberInt)
                    return;
            }
            throw new Exception(LicenseMsg.InvalidActivationCode);
        }

        /// <summary>
        /// Unknown entries leave bitIn unchanged; feeding core_server and then
        /// core_server_subscription from 0 gives 0x201, then 0x201 | 0x400 = 0x601.
        /// </summary>
        public int UpdateBits(string licenseFileEntry, int bitIn)
        {
            var result = 0;
            if (LicEntryToBit.TryGetValue(licenseFileEntry, out result))
                bitIn |= result;
            return bitIn;
        }

        #endregion
    }
}
