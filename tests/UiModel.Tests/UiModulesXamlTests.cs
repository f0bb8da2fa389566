/*
 * Checks the built markup resources of three UI modules against their XAML and C# sources. Load
 * and Source read a file from a module's src folder under the shared root. Each test pairs the
 * names of compiled entries and the keys the markup defines with the references found by regex in
 * the source.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Ribbon.Tests;
using Xunit;

namespace UiModel.Tests
{
    // The XAML of 030's debugger window and of the host-driven modules 035 and 037 against their built assemblies: each is
    // compiled into the entry that its InitializeComponent loads, and what it and its code look up is in its resources.
    public class UiModulesXamlTests
    {
        private static XDocument Load(string part, string file) => XDocument.Load(Path.Combine(BuiltResources.Root, part, "src", file));

        private static string Source(string part, string file) => File.ReadAllText(Path.Combine(BuiltResources.Root, part, "src", file));

        [Fact]
        public void TheDebuggersColours_AreInItsWindowsResources_WhichHoldTheCodeView()
        {
            const string part = "030_AutodeskInventorUiaIDE";
            HashSet<string> entries = BuiltResources.Entries("Autodesk.Inventor.UiaIDE");
            XDocument window = Load(part, "MainWindow.xaml");
            // The code view is hosted inside the main window, so its references may resolve to the
            // window's keys as well as its own.
            Assert.Contains(window.Descendants(), e => e.Name.LocalName == "CodeUserControl");
            var looked = new List<string>();
            foreach (string file in new[] { "MainWindow.xaml", "CodeUserControl.xaml" })
            {
                // Entries sit under src/ in lower case, with .baml in place of .xaml, as WPF
                // markup compilation names them.
                Assert.Contains("src/" + file.ToLowerInvariant().Replace(".xaml", ".baml"), entries);
                HashSet<string> keys = BuiltResources.X(window, "Key");
                keys.UnionWith(BuiltResources.X(Load(part, file), "Key"));
                // Only single-word StaticResource and DynamicResource keys are collected, and each
                // must be among the keys gathered for this file.
                var refs = Regex.Matches(Source(part, file), @"\{(?:Static|Dynamic)Resource (\w+)\}").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                Assert.Empty(refs.Except(keys));
                looked.AddRange(refs);
            }
            // Across both files exactly 11 distinct TF_Brush_ keys are referenced, so adding or
            // dropping a brush reference changes this count.
            Assert.Equal(11, looked.Where(k => k.StartsWith("TF_Brush_")).Distinct().Count());
        }

        [Fact]
        public void ThePopupsAndBorders_AreCompiledIn_AndEachBorderFindsTheGridOfItsDirection()
        {
            foreach (var (part, assembly) in new[] { ("035_AutodeskInventorInvPopupTol", "InvPopupTol"), ("037_AutodeskInventorInvDockUI", "InvDockUI") })
            {
                HashSet<string> entries = BuiltResources.Entries(assembly);
                string[] xaml = Directory.GetFiles(Path.Combine(BuiltResources.Root, part, "src"), "*.xaml");
                Assert.NotEmpty(xaml);
                // Every XAML file in the module's src folder needs its .baml entry in the assembly
                // paired with it above.
                Assert.All(xaml, f => Assert.Contains("src/" + Path.GetFileNameWithoutExtension(f).ToLowerInvariant() + ".baml", entries));
            }

            const string dock = "037_AutodeskInventorInvDockUI";
            void Has(string file, IEnumerable<string> directions) =>
                Assert.Empty(directions.Select(d => "{x:Static local:BorderDirection." + d + "}").Except(BuiltResources.X(Load(dock, file), "Key")));
            Has("MiniFrameBorder.xaml", Regex.Matches(Source(dock, "MiniFrameBorderGroup.cs"), @"new MiniFrameBorder\(BorderDirection\.(\w+)\)").Cast<Match>().Select(m => m.Groups[1].Value));
            // Only the Horizontal and Vertical mentions in the term's code are taken as directions
            // for PaneBorder.xaml.
            Has("PaneBorder.xaml", Regex.Matches(Source(dock, "InvDockCommTerm.cs"), @"BorderDirection\.(Horizontal|Vertical)").Cast<Match>().Select(m => m.Groups[1].Value));
        }
    }
}
