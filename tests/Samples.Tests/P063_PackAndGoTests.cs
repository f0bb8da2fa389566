/*
 * Runs the pack-and-go console program on the design that MakeDesign builds, then checks the
 * package folder written inside that design. The package must hold the assembly, both parts, the
 * spreadsheet and the notes file, with nothing renamed, and the packed assembly must point at the
 * packed copies.
 */
namespace Samples.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Xunit;

    public class P063_PackAndGoTests
    {
        [Fact]
        public void Main_PacksTheAssemblyWithItsPartsAndSpreadsheetBesideIt_TheCopiesPointingAtEachOther()
        {
            string design = P014_CopyDesignTests.MakeDesign(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            string package = Path.Combine(design, "PackAndGoOutput");

            // The input is the assembly's path, then n to end the program's loop.
            var (output, failure) = P017_SimpleApprenticeRegFreeTests.RunMain(typeof(global::InventorUtilities).Assembly, Path.Combine(design, "Pump.iam") + "\nn\n");

            Assert.Null(failure);
            Assert.Contains("Display Name: Pump.iam", output);
            Assert.Equal(new[] { "Pump-Data.xlsx", "Pump-Housing.ipt", "Pump-Notes.txt", "Pump-Shaft.ipt", "Pump.iam" },
                Directory.GetFiles(package).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            XElement assembly = XDocument.Load(Path.Combine(package, "Pump.iam")).Root;
            Assert.Equal(new[] { Path.Combine(package, "Pump-Shaft.ipt"), Path.Combine(package, "Pump-Housing.ipt") },
                assembly.Elements("Reference").Select(r => (string)r.Attribute("file")));
            Assert.Equal(new[] { Path.Combine(package, "Pump-Shaft.ipt"), Path.Combine(package, "Pump-Housing.ipt") },
                assembly.Descendants("Occurrence").Select(o => (string)o.Attribute("file")));
            // Element takes the first LinkedFile, the spreadsheet, which must point into the
            // package.
            Assert.Equal(Path.Combine(package, "Pump-Data.xlsx"), (string)assembly.Element("LinkedFile").Attribute("file"));
        }
    }
}
