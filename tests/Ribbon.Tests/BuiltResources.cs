using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Ribbon.Tests
{
    // A part's pack URIs against its built assembly's .g.resources, and the keys and names of the XAML that was compiled
    // into an entry (BAML has no reader outside WPF; the entry's presence says that this XAML is in), as UiModel.Tests
    // does for 060.
    internal static class BuiltResources
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
        public static readonly Regex PackUri = new Regex(@"(?:pack://application:,,,)?/([\w.]+);component/([\w/.]+\.\w+)", RegexOptions.IgnoreCase);

        public static HashSet<string> Entries(string assembly)
        {
            var entries = new HashSet<string>();
            using (var reader = new ResourceReader(Assembly.Load(assembly).GetManifestResourceStream(assembly + ".g.resources")))
            {
                IDictionaryEnumerator e = reader.GetEnumerator();
                while (e.MoveNext())
                    entries.Add((string)e.Key);
            }
            return entries;
        }

        /// <summary>The entry that a pack URI names: its path lowercased, markup compiled from .xaml to .baml.</summary>
        public static string Entry(string uri)
        {
            string path = PackUri.Match(uri).Groups[2].Value.ToLowerInvariant();
            return path.EndsWith(".xaml") ? path.Substring(0, path.Length - 5) + ".baml" : path;
        }

        public static IEnumerable<string> Sources(string part, string pattern) =>
            Directory.GetFiles(Path.Combine(Root, part, "src"), pattern, SearchOption.AllDirectories);

        /// <summary>The pack URIs that a part's sources name.</summary>
        public static List<Match> Uris(params string[] parts) =>
            parts.SelectMany(p => Sources(p, "*.*")).SelectMany(f => PackUri.Matches(File.ReadAllText(f)).Cast<Match>()).ToList();

        /// <summary>The source XAML at a pack URI of a part (its built entry must be there).</summary>
        public static XDocument Xaml(string part, string uri)
        {
            string entry = Entry(uri);
            Assert.Contains(entry, Entries(PackUri.Match(uri).Groups[1].Value));
            string src = Path.Combine(Root, part, "src");
            string file = Sources(part, "*.xaml").Single(f => Entry("/x;component/" + f.Substring(src.Length + 1).Replace('\\', '/')) == entry
                || f.EndsWith("Balloons.xaml") && entry == "resources/balloon/balloons.baml");
            return XDocument.Load(file);
        }

        /// <summary>What an x: attribute (Key, Name) names in the XAML.</summary>
        public static HashSet<string> X(XDocument doc, string attribute) =>
            new HashSet<string>(doc.Descendants().Attributes().Where(a => a.Name.LocalName == attribute && a.Name.NamespaceName.EndsWith("/xaml")).Select(a => a.Value));
    }
}
