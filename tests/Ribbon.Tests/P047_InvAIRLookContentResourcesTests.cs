/*
 * Checks that the resources 047 reaches at run time exist in the built assemblies. It looks at
 * them from the code's side as well as the markup's. One test matches pack URIs from the 047 and
 * 007 sources with the InvAIRLookContent entries. Another pulls, by regex over the C# sources,
 * every key, name and id that the code looks up and checks it against the x:Key or x:Name values
 * of the dictionary it loads. The last tests do the same for the document tabs, the filter
 * toolbar's themed images and the ribbon menu's bindings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.UIModel;
using Xunit;

namespace Ribbon.Tests
{
    // 047's pack URIs (and 007's) against the built assemblies, and the keys and template parts that 047's code looks up
    // in the dictionaries that it loads.
    public class P047_InvAIRLookContentResourcesTests
    {
        /// <summary>
        /// Folder of the part under Root, holding its src tree.
        /// </summary>
        private const string Part = "047_AutodeskInventorInvAIRLookConten";

        /// <summary>
        /// Reads one file of the part's src folder as text for the regex searches.
        /// </summary>
        private static string Source(string file) => File.ReadAllText(Path.Combine(BuiltResources.Root, Part, "src", file));

        [Fact]
        public void EveryPackUri_NamesAnEntryOfTheBuiltAssembly()
        {
            // The 007 sources also name this assembly's URIs, so both parts are searched and only
            // URIs of InvAIRLookContent are kept.
            var uris = BuiltResources.Uris(Part, "007_InventorApp").Where(m => m.Groups[1].Value == "InvAIRLookContent").ToList();
            // A floor on the count keeps Assert.All from passing when the regex finds no URIs.
            Assert.True(uris.Count >= 10);
            HashSet<string> entries = BuiltResources.Entries("InvAIRLookContent");
            Assert.All(uris, m => Assert.Contains(BuiltResources.Entry(m.Value), entries));
        }

        [Fact]
        public void EveryKeyAndPartThatTheCodeLooksUp_IsInTheDictionaryThatItLoads()
        {
            // Module's dictionaries by property; Module.X["key"] and the tutorial's styles.
            var uriOf = Regex.Matches(Source("Module.cs"), @"public static ResourceDictionary (\w+)(?:(?!public static)[\s\S])*?LoadResourceDirectionary\(@""([^""]+)""\)")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // Missing keys are collected rather than asserted one by one, so a failing run lists
            // every one of them in the final assert's message.
            var unknown = new List<string>();
            void Check(string uri, IEnumerable<string> keys, string attribute = "Key")
            {
                // Xaml asserts that the dictionary's built entry exists before its source XAML is
                // searched for the x: attribute, Key by default.
                HashSet<string> has = BuiltResources.X(BuiltResources.Xaml(Part, uri), attribute);
                unknown.AddRange(keys.Where(k => !has.Contains(k)).Select(k => uri + ": " + k));
            }
            // Every .cs file is scanned for Module.X["key"]. A property not found in uriOf has no
            // load call to follow and is skipped.
            foreach (string file in BuiltResources.Sources(Part, "*.cs"))
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"Module\.(\w+)\[""([^""]+)""\]"))
                    if (uriOf.ContainsKey(m.Groups[1].Value))
                        Check(uriOf[m.Groups[1].Value], new[] { m.Groups[2].Value });
            // The tutorial's arrow tool indexes its own dictionary variable, so its keys are
            // checked against the Tutorials dictionary.
            Check(uriOf["Tutorials"], Regex.Matches(Source("InvTutorial/ArrowPointerTool.cs"), @"tutorialResDic\[""(\w+)""\]").Cast<Match>().Select(m => m.Groups[1].Value));

            // The quick access toolbar of every ribbon of the host (the ribbon names that iLogic customizes).
            Check(uriOf["QatResources"], Regex.Matches(File.ReadAllText(Path.Combine(BuiltResources.Root, "032_iLogic", "src", "RibbonCustomizer.cs")), @"RibbonInternal[Nn]ame = ""(\w+)""")
                .Cast<Match>().Select(m => m.Groups[1].Value));

            // The model filter toolbar (the one whose buttons get images by id) and the images of its buttons.
            XDocument toolbars = BuiltResources.Xaml(Part, uriOf["ToolbarResources"]);
            // The ids of every element beneath the AssemblyModelFilter element are collected, and
            // elements without an Id are dropped.
            var filterIds = toolbars.Descendants().Where(e => (string)e.Attribute("Id") == "AssemblyModelFilter").Descendants().Select(e => (string)e.Attribute("Id")).Where(id => id != null).ToList();
            // Three buttons are expected, so an empty or changed toolbar fails here instead of
            // passing the checks below.
            Assert.Equal(3, filterIds.Count);
            // The toolbar itself must be a key of the toolbar dictionary, and its button ids must
            // be keys of the image dictionary.
            Check(uriOf["ToolbarResources"], new[] { "AssemblyModelFilter" });
            Check(uriOf["ToolbarResDict"], filterIds);

            // The frame search box's template parts and facet style, in the theme.
            string search = Source("AppFrameSearch.cs");
            // FindName looks up template parts, which carry x:Name, so "Name" is checked. Distinct
            // drops parts found more than once.
            Check(uriOf["Themes"], Regex.Matches(search, @"FindName\(""(\w+)"", this\)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct(), "Name");
            Check(uriOf["Themes"], Regex.Matches(search, @"FindResource\(""(\w+)""\)").Cast<Match>().Select(m => m.Groups[1].Value));

            // The application menu has the New item that gets the file types, and the balloons their data.
            Assert.Contains(BuiltResources.Xaml(Part, "/InvAIRLookContent;component/Resources/Menu/AppMenu.xaml").Descendants(), e => (string)e.Attribute("Id") == "AppFileNewCmd");
            Check(uriOf["BalloonResources"], new[] { "AutoSaveBalloonData" });
            // Fails with every missing "uri: key" pair joined into the message.
            Assert.True(unknown.Count == 0, string.Join(", ", unknown));
        }

        [Fact]
        public void TheDocumentTabsLookups_AreInItsOwnResources_AndItsMenuHoldsTheRowsThatTheTabBarHandles()
        {
            const string uri = "/InvAIRLookContent;component/DocTab.xaml";
            XDocument tab = BuiltResources.Xaml(Part, uri);
            // The raw XAML text is searched because Static and Dynamic resource references are
            // attribute strings. The code-behind's FindResource keys are added before duplicates
            // are removed.
            var looked = Regex.Matches(File.ReadAllText(Path.Combine(BuiltResources.Root, Part, "src", "DocTab.xaml")), @"\{(?:Static|Dynamic)Resource (\w+)\}").Cast<Match>()
                .Concat(Regex.Matches(Source("DocTab.xaml.cs"), @"FindResource\(""(\w+)""\)").Cast<Match>()).Select(m => m.Groups[1].Value).Distinct().ToList();
            // Requiring the context menu's key keeps the check below from passing on an empty
            // list.
            Assert.Contains("ContextMenuModel", looked);
            // Except leaves any looked-up name that is not an x:Key of the same XAML, so an empty
            // result means all are defined there.
            Assert.Empty(looked.Except(BuiltResources.X(tab, "Key")));

            // Single fails if no element, or more than one, carries the ContextMenuModel key.
            XElement menu = tab.Descendants().Single(e => e.Attributes().Any(a => a.Name.LocalName == "Key" && a.Value == "ContextMenuModel"));
            Assert.Equal("UIMContextMenu", menu.Name.LocalName);
            // Ids the tab bar compares menuItemId against are sorted, so the comparison with the
            // menu below ignores their order.
            var handled = Regex.Matches(Source("DocTabBar.xaml.cs"), @"menuItemId == ""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(id => id).ToList();
            Assert.Equal(5, handled.Count);
            // The menu's direct UIMContextMenuItem children must have exactly the handled ids,
            // with none missing and none extra.
            Assert.Equal(handled, menu.Elements().Where(e => e.Name.LocalName == "UIMContextMenuItem").Select(e => (string)e.Attribute("Id")).OrderBy(id => id));
        }

        [Fact]
        public void TheFilterToolbarsImages_AreInTheImageAssemblyOfEachTheme()
        {
            string module = Source("Module.cs");
            // The same property-to-URI regex as in the test above, narrowed to ToolbarResDict.
            string resDict = Regex.Match(module, @"ResourceDictionary ToolbarResDict(?:(?!public static)[\s\S])*?LoadResourceDirectionary\(@""([^""]+)""\)").Groups[1].Value;
            // Each child of the dictionary's root holds one image file name as its text value.
            var images = BuiltResources.Xaml(Part, resDict).Root.Elements().Select(e => e.Value).ToList();
            Assert.Equal(4, images.Count);
            // Folder that the toolbar manager appends to the theme's image path.
            string folder = Regex.Match(Source("InvToolbarManager.cs"), @"GetThemeImagePath\(\) \+ ""([\w/]+)""").Groups[1].Value;
            foreach (UIModelColorThemeType theme in new[] { UIModelColorThemeType.DarkTheme, UIModelColorThemeType.LightTheme })
            {
                string path = UIMThemeManager.GetThemeImagePath(theme) + folder;
                // The image assembly is taken from the first image's pack URI, so all four images
                // are looked up in that one assembly per theme.
                HashSet<string> entries = BuiltResources.Entries(BuiltResources.PackUri.Match(path + images[0]).Groups[1].Value);
                Assert.All(images, image => Assert.Contains(BuiltResources.Entry(path + image), entries));
            }
        }

        [Fact]
        public void TheRibbonsContextMenu_BindsTheExtendersCommands()
        {
            // This XAML belongs to the ribbon UI resources part, so it is read from that part's
            // folder, not from 047's.
            XDocument menu = BuiltResources.Xaml("Autodesk.Inventor.InvRibbonUIResources", "/Autodesk.Inventor.InvRibbonUIResources;component/Resources/FlowRibbonMenu.xaml");
            XElement items = menu.Descendants().Single(e => e.Attributes().Any(a => a.Name.LocalName == "Key" && a.Value == "RibbonContextMenu"));
            // Only attribute values that start with "{Binding" count, and the first word after it
            // is the bound property.
            var bound = items.Descendants().Attributes().Select(a => Regex.Match(a.Value, @"^\{Binding (\w+)")).Where(m => m.Success).Select(m => m.Groups[1].Value).Distinct().ToList();
            var commands = Regex.Matches(Source("FlowRibbonMenuExtender.cs"), @"public RibbonMenuCmdBase (\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // Fifteen commands are expected, so a regex that stops matching fails here first.
            Assert.Equal(15, commands.Count);
            // Sorting both lists makes this a set comparison, so every command is bound and
            // nothing else is.
            Assert.Equal(commands.OrderBy(c => c), bound.OrderBy(c => c));
        }
    }
}
