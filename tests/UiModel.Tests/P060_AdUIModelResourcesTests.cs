using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.UIModel;
using Xunit;

namespace UiModel.Tests
{
    // 060's pack URIs against the built assembly's .g.resources, and the keys that the code and XAML look up against the
    // dictionaries that they load. The names come from the built AdUIModel.dll; the keys of an entry come from the source
    // XAML that was compiled into it (BAML has no reader outside WPF; the entry's presence says that this XAML is in).
    public class P060_AdUIModelResourcesTests
    {
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
        private static readonly string Src = Path.Combine(Root, "060_AutodeskUIModel", "src");
        private static readonly HashSet<string> Entries = ReadEntries();
        private static readonly Regex PackUri = new Regex(@"(?:pack://application:,,,)?/([\w.]+);component/([\w/.]+\.\w+)", RegexOptions.IgnoreCase);
        private const string AppUri = "/AdUIModel;component/App.xaml";

        private static HashSet<string> ReadEntries()
        {
            var entries = new HashSet<string>();
            using var reader = new ResourceReader(typeof(UITemplate).Assembly.GetManifestResourceStream("AdUIModel.g.resources"));
            IDictionaryEnumerator e = reader.GetEnumerator();
            while (e.MoveNext())
                entries.Add((string)e.Key);
            return entries;
        }

        // The entry that a pack URI names: its path lowercased, markup compiled from .xaml to .baml.
        private static string Entry(string uri)
        {
            string path = PackUri.Match(uri).Groups[2].Value.ToLowerInvariant();
            return path.EndsWith(".xaml") ? path.Substring(0, path.Length - 5) + ".baml" : path;
        }

        private static IEnumerable<string> Sources(string part, string pattern) =>
            Directory.GetFiles(Path.Combine(Root, part, "src"), pattern, SearchOption.AllDirectories);

        // The keys of the XAML at a pack URI, with those of the dictionaries that it merges.
        private static HashSet<string> Keys(string uri)
        {
            string entry = Entry(uri);
            Assert.Contains(entry, Entries);
            string file = Sources("060_AutodeskUIModel", "*.xaml").Single(f => f.Substring(Src.Length + 1).Replace('\\', '/').ToLowerInvariant() == entry.Replace(".baml", ".xaml"));
            XDocument doc = XDocument.Load(file);
            var keys = new HashSet<string>(doc.Descendants().Attributes().Where(a => a.Name.LocalName == "Key").Select(a => a.Value));
            foreach (XElement merged in doc.Descendants().Where(d => d.Name.LocalName == "ResourceDictionary" && d.Attribute("Source") != null))
                keys.UnionWith(Keys(merged.Attribute("Source").Value));
            return keys;
        }

        [Fact]
        public void PackUris_NameAdUIModel_AndAResourceThatItHolds_OnlyTheShaderIsOut()
        {
            var uris = Sources("060_AutodeskUIModel", "*.*").SelectMany(f => PackUri.Matches(File.ReadAllText(f)).Cast<Match>()).ToList();
            Assert.True(uris.Count >= 17);
            Assert.All(uris, m => Assert.Equal("AdUIModel", m.Groups[1].Value));

            uris.AddRange(new[] { "035_AutodeskInventorInvPopupTol", "037_AutodeskInventorInvDockUI" }
                .SelectMany(p => Sources(p, "*.cs")).SelectMany(f => PackUri.Matches(File.ReadAllText(f)).Cast<Match>()).Where(m => m.Groups[1].Value == "AdUIModel"));
            string[] missing = uris.Select(m => Entry(m.Value)).Where(e => !Entries.Contains(e)).Distinct().ToArray();
            Assert.Equal(new[] { "resources/disabledelement.ps" }, missing);
        }

        [Fact]
        public void EveryKeyThatTheCodeAndTheXamlLookUp_IsInADictionaryThatItLoads()
        {
            HashSet<string> app = Keys(AppUri);
            var unknown = new List<string>();
            void Check(string file, string key, HashSet<string> keys) { if (!keys.Contains(key)) unknown.Add(Path.GetFileName(file) + ": " + key); }

            // Module.X[...] (060, and 037's own Module onto 060's styles), local dictionaries taken from Module, constants.
            foreach (string part in new[] { "060_AutodeskUIModel", "037_AutodeskInventorInvDockUI" })
            foreach (string file in Sources(part, "*.cs"))
            {
                string text = File.ReadAllText(file);
                var dictionaries = Regex.Matches(File.ReadAllText(Path.Combine(Root, part, "src", "Module.cs")), @"ResourceDictionary (\w+)[^;]*?_LoadResourcesIfNull\(ref \w+, @""([^""]+)""\)")
                    .Cast<Match>().ToDictionary(m => "Module." + m.Groups[1].Value, m => m.Groups[2].Value);
                foreach (Match local in Regex.Matches(text, @"ResourceDictionary (\w+) = (Module\.\w+);"))
                    dictionaries[local.Groups[1].Value] = dictionaries[local.Groups[2].Value];
                foreach (Match m in Regex.Matches(text, @"((?:Module\.)?\w+)\[(""[^""]+""|[A-Z_]+_KEY)\]"))
                    if (dictionaries.TryGetValue(m.Groups[1].Value, out string uri))
                        Check(file, m.Groups[2].Value.StartsWith("\"") ? m.Groups[2].Value.Trim('"') : Regex.Match(text, m.Groups[2].Value + @"\s*=\s*""([^""]+)""").Groups[1].Value, Keys(uri));
            }

            // What elements and the application find: App.xaml's dictionaries (the theme in use first), and a control's own XAML.
            foreach (string file in Sources("060_AutodeskUIModel", "*.cs"))
            {
                string text = File.ReadAllText(file);
                string own = file.EndsWith(".xaml.cs") ? "/AdUIModel;component/" + file.Substring(Src.Length + 1, file.Length - Src.Length - 4).Replace('\\', '/') : null;
                var scope = new HashSet<string>(app);
                if (own != null && Entries.Contains(Entry(own)))
                    scope.UnionWith(Keys(own));
                foreach (Match m in Regex.Matches(text, @"(?:FindResource\(|Application\.Current\.Resources\[|(?<![.\w])Resources\[|styleName = )""([^""]+)"""))
                    Check(file, m.Groups[1].Value, scope);
            }
            // The application is 060's App for the modules too: 031's tree lines and 051's hole preview colours.
            var modules = new[] { "031_AutodeskInventorUIModelBrowser", "051_AutodeskInventorUIModelPropertyP" }.SelectMany(p => Sources(p, "*.cs"))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Application\.Current\.Resources\[""([^""]+)""\]").Cast<Match>().Select(m => (f, m.Groups[1].Value))).ToList();
            Assert.Equal(4, modules.Select(m => m.Item2).Distinct().Count());
            foreach (var (file, key) in modules)
                Check(file, key, app);
            foreach (Match m in Regex.Matches(File.ReadAllText(Path.Combine(Src, "uimlistviewgroupstyleselector.cs")), @"styleKey = ""([^""]+)"""))
                Check("uimlistviewgroupstyleselector.cs", m.Groups[1].Value, Keys("/AdUIModel;component/Theme/ListView.xaml"));

            // Keys that the code makes: template names from UITemplate, context menu rows by type, theme files by theme type.
            foreach (string name in Enum.GetNames(typeof(UITemplate)))
                Check("UIMTemplateSelector.cs", name, Keys("/AdUIModel;component/Theme/Templates.xaml"));
            foreach (string type in new[] { "UIMContextMenuItem", "UIMSeparator" })
                Check("UIMContextMenuItem.cs", "{x:Type local:" + type + "}", Keys("/AdUIModel;component/Theme/ContextMenuItems.xaml"));
            foreach (string theme in Enum.GetNames(typeof(UIModelColorThemeType)))
                Check("UIMThemeManager.cs", "{x:Static local:UIModelColorThemeType." + theme + "}", Keys("/AdUIModel;component/Themes/ThemeMap.xaml"));
            Assert.Equal(Keys("/AdUIModel;component/Themes/Dark.xaml").OrderBy(k => k), Keys("/AdUIModel;component/Themes/Light.xaml").OrderBy(k => k));

            // StaticResource and DynamicResource in 060's XAML: the file's own keys and the application's.
            foreach (string file in Sources("060_AutodeskUIModel", "*.xaml"))
            {
                HashSet<string> keys = Keys("/AdUIModel;component/" + file.Substring(Src.Length + 1).Replace('\\', '/'));
                keys.UnionWith(app);
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"\{(?:Static|Dynamic)Resource ([\w.]+)\}"))
                    Check(file, m.Groups[1].Value, keys);
            }

            Assert.Empty(unknown);
        }
    }
}
