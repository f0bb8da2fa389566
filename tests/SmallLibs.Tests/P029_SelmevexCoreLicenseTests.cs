/*
 * Tests the licence product factory that the shared MachineLicenseInfo.Instance hands out for its
 * current ApplicationMode. Each test first sets the mode on that singleton and then reads the
 * factory, so the mode in force is the one the last Factory call set. The tests cover folding
 * licence entries into ProductBit flags, the consistency check, activation code checks, and
 * writing the floating-licence connection file under a redirected licence root. The root is
 * static, so the test that changes it puts it back afterwards.
 */
using System;
using System.IO;
using Selmevex.Core.License;
using Xunit;

namespace SmallLibs.Tests
{
    // The factories are reached as the program reaches them: through MachineLicenseInfo.Instance and its mode.
    public class P029_SelmevexCoreLicenseTests
    {
        /// <summary>
        /// Changes the process-wide singleton, so any activation code or floating host that an
        /// earlier test set on Instance is still there when the next test runs.
        /// </summary>
        private static ProductFactory Factory(ApplicationMode mode)
        {
            // The mode has to be set before ProductFactory is read, because the factory returned
            // depends on the mode.
            MachineLicenseInfo.Instance.ApplicationMode = mode;
            return MachineLicenseInfo.Instance.ProductFactory;
        }

        [Fact]
        public void LineUp_LicenceEntriesOrTheirBits_UnknownEntryChangesNothing()
        {
            var factory = Factory(ApplicationMode.CoreWorkstation);
            // UpdateBits takes the bits gathered so far and returns them with those of the named
            // entry added, so a chain of calls starts from None.
            var bits = factory.UpdateBits("core_workstation", ProductBit.None);
            // The professional adapter entry brings two flags at once: MinimumAdapter together
            // with WorkstationProfessionalAdapter.
            bits = factory.UpdateBits("core_workstation_adapter_professional", bits);
            Assert.Equal(ProductBit.WorkstationProduct | ProductBit.MinimumAdapter | ProductBit.WorkstationProfessionalAdapter, bits);
            // A server entry means nothing to the workstation factory, so the bits come back
            // unchanged.
            Assert.Equal(bits, factory.UpdateBits("core_server", bits));
            // No licence grants bits here, so the edition falls back to the lowest.
            Assert.Equal("Selmevex Core Workstation Exchange", factory.ProductEditionName);
        }

        [Fact]
        public void Consistency_LicenceWithoutTheCriticalBits_IsRefused()
        {
            var workstation = Factory(ApplicationMode.CoreWorkstation);
            // The singleton as it stands carries no licence with the critical bits, so the check
            // throws a plain Exception with this message.
            var e = Assert.Throws<Exception>(() => workstation.CheckLicenseConsistency(MachineLicenseInfo.Instance));
            Assert.Equal("A valid license was not found", e.Message);

            var server = Factory(ApplicationMode.CoreServer);
            // A freshly built MachineLicenseInfo is refused under the server mode as well.
            Assert.Throws<Exception>(() => server.CheckLicenseConsistency(new MachineLicenseInfo()));
        }

        [Fact]
        public void ActivationCode_OfAnotherProductOrWithAWrongChecksum_IsRefused()
        {
            var factory = Factory(ApplicationMode.CoreWorkstation);

            // This code names the server product, so the workstation factory reports a product
            // mismatch before it looks at anything else.
            MachineLicenseInfo.Instance.ActivationCode = "CO-SVR-ENM-12AB-34";
            var mismatch = Assert.Throws<Exception>(() => factory.ValidateActivationCode());
            Assert.Equal("The activation code is not a code of Selmevex Core Workstation Exchange.", mismatch.Message);

            // This code has the workstation's form but fails the checksum, so the general "not
            // valid" message comes back.
            MachineLicenseInfo.Instance.ActivationCode = "CO-WS-PRM-12AB-00";
            var bad = Assert.Throws<Exception>(() => factory.ValidateActivationCode());
            Assert.Equal("The activation code is not valid.", bad.Message);
        }

        [Fact]
        public void FloatingLicence_ConnectionFileIsWrittenIntoTheProductsLicenceFolder()
        {
            // A unique root under the temp folder keeps the written licence away from the
            // machine's real licence folder.
            var root = Path.Combine(Path.GetTempPath(), "p029-" + Guid.NewGuid().ToString("N"));
            // LicenseRootFolder is static, so every factory builds its LicenseFolderPath from this
            // root until the finally block resets it.
            ProductFactory.LicenseRootFolder = root;
            try
            {
                var factory = Factory(ApplicationMode.CoreServer);
                MachineLicenseInfo.Instance.FloatingLicenseHost = "licsrv";
                MachineLicenseInfo.Instance.FloatingLicensePort = 5053;
                // The installer makes the folder; the code writes into it.
                Directory.CreateDirectory(factory.LicenseFolderPath);
                // DoesLicenseFileExist looks only for the product's own licence file, so an empty
                // folder counts as having none.
                Assert.False(factory.DoesLicenseFileExist);

                factory.WriteFloatingLicenseConnectionParameters();

                // The expected path is the root plus the company, License and product folders,
                // with the file named after the product.
                var file = Path.Combine(root + "\\Selmevex_Corporation\\License\\Server", "Server.lic");
                // The file has two lines, each ending in Environment.NewLine: HOST with the host,
                // ANY and the port, then the ISV line.
                Assert.Equal("HOST licsrv ANY 5053" + Environment.NewLine + "ISV selmevex" + Environment.NewLine, File.ReadAllText(file));
                Assert.True(factory.DoesLicenseFileExist);
                // An empty manual licence text is refused before anything is written.
                Assert.Equal("License text is empty", Assert.Throws<Exception>(() => factory.WriteManualLicenseFile("")).Message);
            }
            finally
            {
                // This puts the static root back to the platform's common application data folder,
                // so later tests do not write into the temp root.
                ProductFactory.LicenseRootFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                Directory.Delete(root + "\\Selmevex_Corporation\\License\\Server", true);
            }
        }
    }
}
