/*
 * Tests the browser's node tree through InvBrowserEntry alone. Entries are built detached with
 * their text, joined into trees by the add, move and remove calls, and read back through sibling
 * links, handle lookup, flat-list positions and search flags. Texts renders a parent's children as
 * a comma list for order checks. The first test starts a host session and looks up the registered
 * terms. The last reads the module's sources and built resources to match pack URIs and
 * FindResource keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.UIModel.Browser;
using Xunit;

namespace UiPanels.Tests
{
    // 031's node logic (InvBrowserEntry loads without WPF; the term, the root and the control do not), its start (and
    // 051's), and its pack URIs and template keys against the built assembly.
    public class P031_InvUIModelBrowserTests
    {
        private static InvBrowserEntry Node(string text) => new InvBrowserEntry(null, true) { Text = text };

        private static string Texts(InvBrowserEntry parent) => string.Join(",", parent.Items.Select(x => x.Text));

        [Fact]
        public void TheHostsStart_RegistersTheBrowserTermAndThePropertyPanelsDialogTerm()
        {
            string text = UiModel.Tests.HostSession.Run("");

            Assert.Contains("initialized InvUIModelBrowser (True)", text);
            Assert.Equal("InvBrowser", CommTermFactory.Find("InvBrowser").Name);
            Assert.Equal("InvDialog", CommTermFactory.Find("InvDialog").Name);
        }

        [Fact]
        public void InsertedNodes_GoToTheHeadTailOrAfterANode_MoveAmongTheirSiblings_AndAreFoundByHandleUntilDeleted()
        {
            InvBrowserEntry parent = Node("p"), a = Node("A"), b = Node("B"), c = Node("C"), d = Node("D");
            parent.AddChild(a);
            parent.AddChildToHead(b);
            parent.AddChild(c);
            parent.AddChildAfter(d, b);
            // AddChild appends and AddChildToHead prepends, giving A, then B,A, then B,A,C, before
            // D goes in after B.
            Assert.Equal("B,D,A,C", Texts(parent));
            Assert.Same(d, b.NextSibling);
            // A handle finds its live entry, and that entry keeps its parent link.
            Assert.Same(parent, InvBrowserEntry.FromHandle(a.Handle).Parent);

            // MoveNode's A after C over B,D,A,C: from 2 to 3.
            parent.MoveChild(2, 3);
            Assert.Equal("B,D,C,A", Texts(parent));
            // A is now last, so it has no next sibling.
            Assert.Null(a.NextSibling);

            parent.RemoveChild(d);
            d.Dispose();
            Assert.Equal("B,C,A", Texts(parent));
            // Removing detaches D and Dispose drops its handle, so FromHandle finds nothing for
            // it, nor for handle 0.
            Assert.Null(d.Parent);
            Assert.Null(InvBrowserEntry.FromHandle(d.Handle));
            Assert.Null(InvBrowserEntry.FromHandle(0));
        }

        [Fact]
        public void ExpandedNodes_ShowTheirChildrenInTheFlatList_AndAPlaceholderStandsForChildrenNotYetInserted()
        {
            // The hidden root entry (expanded) over A (children A1, A2) and B, which has children the host has not inserted.
            InvBrowserEntry root = Node("root"), a = Node("A"), a1 = Node("A1"), a2 = Node("A2"), b = Node("B");
            root.IsExpanded = true;
            root.AddChild(a);
            root.AddChild(b);
            a.AddChild(a1);
            a.AddChild(a2);
            b.HasChildren = true;

            // Only A and B count while A is collapsed, so A2 has no flat index (-1) and the node
            // after A in the flat list is B.
            Assert.Equal(2, root.VisibleDescendantCount);
            Assert.Equal(-1, a2.FlatIndex);
            Assert.Same(b, a.NextFlatNode);

            a.IsExpanded = true;
            Assert.Equal(4, root.VisibleDescendantCount);
            // With A expanded the flat list reads A, A1, A2, B, putting B at index 3.
            Assert.Equal(new[] { "A", "A1", "A2", "B" }, Enumerable.Range(0, 4).Select(i => root.GetNodeAtChildFlatIndex(i).Text));
            Assert.Equal(3, b.FlatIndex);
            // One flag per level from the top: A is not its parent's last child, since B follows,
            // while A2 is A's last child.
            Assert.Equal(new[] { false, true }, a2.LastChildArray);
            Assert.Same(b, a2.NextFlatNode);
            // Depth counts from the root's children at 0, so A1 is at 1.
            Assert.Equal(1, a1.NodeDepth);

            // B's placeholder is a child only when dummies are counted; expanding B shows nothing until the host fills it.
            Assert.Equal(1, b.GetChildrenCount(true));
            Assert.Equal(0, b.GetChildrenCount(false));
            Assert.Null(b.FirstOrDefaultChild);
            b.IsExpanded = true;
            // The placeholder never shows as a row, so expanding B still leaves four.
            Assert.Equal(4, root.VisibleDescendantCount);
            b.AddChild(Node("B1"));
            // The inserted node replaces the placeholder: B lists only B1, and the flat count
            // grows to five.
            Assert.Equal("B1", Texts(b));
            Assert.Equal(5, root.VisibleDescendantCount);
        }

        [Fact]
        public void SearchResults_MarkTheEntriesAboveThem_UntilANewSearchOrTheEndOfTheSearch()
        {
            InvBrowserEntry root = Node("root"), a = Node("A"), a1 = Node("A1"), b = Node("B");
            root.AddChild(a);
            root.AddChild(b);
            a.AddChild(a1);
            a1.IsSearchResult = true;
            a1.HighlightPosition = new TwoDimArray(new[,] { { 0, 1 } });

            // A search result marks each ancestor as having one below it, but not a sibling branch
            // such as B.
            Assert.True(root.HasChildSearchResult);
            Assert.True(a.HasChildSearchResult);
            Assert.False(b.HasChildSearchResult);

            // StartSearch on A clears the mark on the root as well, and A1's highlight.
            a.StartSearch();
            Assert.False(root.HasChildSearchResult);
            Assert.Null(a1.HighlightPosition);

            b.IsSearchResult = true;
            // EndSearch(false) on the root clears the result flag that was set on B.
            root.EndSearch(false);
            Assert.False(b.IsSearchResult);
        }

        [Fact]
        public void PackUris_NameBuiltResources_AndTheKeysThatTheBrowserLooksUpAreInItsTemplates()
        {
            var entries = BuiltResources.Entries(typeof(InvBrowserEntry).Assembly);
            // The module's sources lie three directories above the test binaries' folder; all its
            // .cs files are joined into one string for the searches below.
            string src = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "031_AutodeskInventorUIModelBrowser", "src"));
            string code = string.Concat(Directory.GetFiles(src, "*.cs").Select(File.ReadAllText));

            // The built entry is the lower-cased path ending in .baml, while the code names it by
            // its mixed-case .xaml pack URI.
            Assert.Contains("resources/theme/templates.baml", entries);
            Assert.Contains("/InvUIModelBrowser;component/Resources/Theme/Templates.xaml", code);
            foreach (string badge in new[] { "new", "experimental", "deprecated" })
                Assert.Contains("resources/icons/badges/" + badge + ".baml", entries);

            var keys = XDocument.Load(Path.Combine(src, "Resources", "Theme", "Templates.xaml")).Descendants().Attributes()
                .Where(a => a.Name.LocalName == "Key").Select(a => a.Value).ToList();
            var looked = Regex.Matches(code, @"FindResource\(""(\w+)""\)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            // Requiring at least eight distinct keys makes a pattern that stops matching fail here
            // instead of passing with an empty set.
            Assert.True(looked.Count >= 8);
            Assert.Empty(looked.Except(keys));
        }
    }
}
