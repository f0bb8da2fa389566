/*
 * Runs the mapping tool's static helpers without its window. They find mapping files in a folder,
 * turn a registry version string into a release label, read the current language from HKCU and
 * check whether a property may be edited.
 */
namespace WpfTools.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using AnyCADPropertyMappingTool;
    using Microsoft.Win32;
    using Xunit;

    // The program's window is WPF (not under mono); its file, registry and property rules are run here with the
    // program's App.config.
    public class P042_PropertyMappingTests
    {
        [Fact]
        public void FormatFiles_AreTheKnownFormatsWithThePrefixAndSuffix()
        {
            // A new GUID-named folder keeps this run from meeting files left by another.
            string folder = Path.Combine(Path.GetTempPath(), "p042-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only Creo and NX should count. Nope is not a known format, Creo.xml lacks the
            // prefix, and the SW file has the wrong suffix.
            foreach (string name in new[] { "PropertyMapping_Creo.xml", "PropertyMapping_NX.xml", "PropertyMapping_Nope.xml", "Creo.xml", "PropertyMapping_SW.txt" })
            {
                File.WriteAllText(Path.Combine(folder, name), "<Mapping/>");
            }

            var items = FileOperation.GetCADFormatItems(folder);

            Assert.Equal(new[] { "Creo", "NX" }, items.Select(i => i.CADFormat).OrderBy(n => n));
            // A folder that does not exist gives null, not an empty list.
            Assert.Null(FileOperation.GetCADFormatItems(Path.Combine(folder, "missing")));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Known versions map to a release label (24.1 gives 2020.1, 31.0 gives 2027), while 11.2
        /// has no mapping and comes back as it is. A version with no minor part or with another
        /// prefix gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("RegistryVersion24.1", "2020.1")]
        [InlineData("RegistryVersion31.0", "2027")]
        [InlineData("RegistryVersion11.2", "11.2")]
        [InlineData("RegistryVersion24", "")]
        [InlineData("Other24.1", "")]
        public void ReleaseLabel_FromTheVersionString(string version, string expected)
        {
            Assert.Equal(expected, FileOperation.GetProductReleaseVersion(version));
        }

        [Fact]
        public void Language_IsTheRegistrysForTheRunningVersion_ElseTheDefault()
        {
            // Before any keys exist, the language falls back to the default.
            Assert.Equal("EN_US", RegistryOperation.GetCurrentLanguage());
            using (RegistryKey current = Registry.CurrentUser.CreateSubKey("CurrentVersionKey"))
            using (RegistryKey language = Registry.CurrentUser.CreateSubKey(@"ProductKey\RegistryVersion31.0"))
            {
                // CurrentVersionKey names the running version, and that version's subkey under
                // ProductKey holds its language. The using blocks close both keys before the read.
                current.SetValue("RegistryVersion", "RegistryVersion31.0");
                language.SetValue("CurrentLanguage", "DE_DE");
            }
            try
            {
                Assert.Equal("DE_DE", RegistryOperation.GetCurrentLanguage());
            }
            finally
            {
                // Both trees are removed even if the assertion fails, so that later runs start
                // from the default language again.
                Registry.CurrentUser.DeleteSubKeyTree("CurrentVersionKey");
                Registry.CurrentUser.DeleteSubKeyTree("ProductKey");
            }
        }

        [Fact]
        public void UnEditableProperties_AreTheConfiguredOnes()
        {
            Assert.False(PropertyItem.IsInventorEditableProperty("Part Number"));
            Assert.True(PropertyItem.IsInventorEditableProperty("Description"));
        }
    }
}
