/*
 * Tests the file dialog's WPF-free helpers and its built resources without opening the window. Two
 * tests call FileDialogUtil directly with typed names, reserved names, filter specs and extension
 * updates. The third compares every pack URI named in the 013 sources with the entries of the
 * built InvDialogs assembly. It then checks that each result code the error handler shows has a
 * key in the error dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Inventor.Dialogs.FileDialog;
using Xunit;

namespace Ribbon.Tests
{
    // 013: the file dialog is WPF (its data holds the window), so the dialog is followed through the code; the rules on
    // typed names and filter specs, and its resources run here.
    public class P013_InvDialogsTests
    {
        [Fact]
        public void TypedNames_SplitAtQuotes_AndReservedOrUnclosedOnesAreRefused()
        {
            // The list is passed by ref and reused. Each call leaves only its own result in it, as
            // the asserts that follow check.
            var names = new List<string>();
            // Quoted names split at the quotes. A space inside quotes stays, and blanks around and
            // between them are dropped.
            Assert.Equal(EPathNameResult.OK, FileDialogUtil.ParsePathInputs("  \"a b.ipt\" \"c.ipt\" ", ref names));
            Assert.Equal(new[] { "a b.ipt", "c.ipt" }, names);
            // Without quotes the whole input is one name, even with a space and a slash in it;
            // only its outer blanks are trimmed.
            Assert.Equal(EPathNameResult.OK, FileDialogUtil.ParsePathInputs(" sub/part 1.ipt ", ref names));
            Assert.Equal(new[] { "sub/part 1.ipt" }, names);
            // A quote that never closes fails the whole input, and the names found before it are
            // not kept.
            Assert.Equal(EPathNameResult.InvalidFileNameChar, FileDialogUtil.ParsePathInputs("\"a.ipt\" \"b", ref names));
            Assert.Empty(names);

            // "con" is refused although a directory and an extension surround it, while a longer
            // name that starts with it is not.
            Assert.True(FileDialogUtil.IsReservedFileName("/tmp/con.ipt"));
            Assert.False(FileDialogUtil.IsReservedFileName("/tmp/console.ipt"));
            // A name holding '*' and '/' is reported as invalid when the flag is true.
            Assert.True(FileDialogUtil.HasInvalidChar(true, "a*b/"));
            // The number after the underscore is the index, and an id without one gives -1.
            Assert.Equal(3, FileDialogUtil.GetIndexFromIdName("NavigationHistory_3"));
            Assert.Equal(-1, FileDialogUtil.GetIndexFromIdName("Address"));
        }

        [Fact]
        public void AFileType_FiltersNames_AndASaveDialogsNameTakesItsExtension()
        {
            // The spec splits at ';' and the blank after it is dropped, so each part is a bare
            // pattern.
            string[] parts = FileDialogUtil.GetFilterSpec("*.ipt; *.iam");
            Assert.Equal(new[] { "*.ipt", "*.iam" }, parts);
            // Matching ignores case and the directory, and a name whose extension is in no part
            // fails.
            Assert.True(FileDialogUtil.IsMatchFilterSpecItems("/d/Part1.IPT", parts));
            Assert.False(FileDialogUtil.IsMatchFilterSpecItems("Part1.idw", parts));
            // "*.*" also matches a name with no extension at all.
            Assert.True(FileDialogUtil.IsMatchFilterSpecItem("readme", "*.*"));

            // Picking a type replaces the name's extension with that type's, and a name that
            // already has it is unchanged.
            Assert.Equal("Part1.iam", FileDialogUtil.UpdatePathExtention("Part1.ipt", "*.iam", parts));
            Assert.Equal("Part1.iam", FileDialogUtil.UpdatePathExtention("Part1.iam", "*.iam", parts));
            // All files keeps a name of the last real type, and gives another the last type's extension.
            Assert.Equal("Part1.ipt", FileDialogUtil.UpdatePathExtention("Part1.ipt", "*.*", parts));
            Assert.Equal("Part1.ipt", FileDialogUtil.UpdatePathExtention("Part1.txt", "*.*", parts));
        }

        [Fact]
        public void PackUrisAndKeys_AreInTheBuiltDialogs()
        {
            HashSet<string> entries = BuiltResources.Entries("InvDialogs");
            // Entry lowercases each URI's path and turns .xaml into .baml, so a name differing
            // only in case still finds its built entry.
            Assert.All(BuiltResources.Uris("013_AutodeskInventorDialogsFileDialo"), m => Assert.Contains(BuiltResources.Entry(m.Value), entries));
            // The error dictionary's x:Key values are read from its source XAML, after Xaml
            // asserts that the XAML was built into the assembly.
            HashSet<string> errors = BuiltResources.X(BuiltResources.Xaml("013_AutodeskInventorDialogsFileDialo", "/InvDialogs;component/Resources/FileDialog/FileDialogErrorResources.xaml"), "Key");
            string handler = File.ReadAllText(Path.Combine(BuiltResources.Root, "013_AutodeskInventorDialogsFileDialo", "src", "FileDialogErrorHandler.cs"));
            // The second EPathNameResult of each handler entry is the code whose message is shown.
            // Requiring nine matches keeps the check below from passing on an empty list when the
            // regex stops matching.
            var shown = Regex.Matches(handler, @"\(EPathNameResult\.(\w+), EPathNameResult\.(\w+),").Cast<Match>().Select(m => m.Groups[2].Value).ToList();
            Assert.Equal(9, shown.Count);
            // The keys are compared as the literal x:Static markup text written in the XAML, not
            // as resolved enum values.
            Assert.All(shown, code => Assert.Contains("{x:Static fd:EPathNameResult." + code + "}", errors));
            Assert.Contains("TextBoxDefCtxMenu", BuiltResources.X(BuiltResources.Xaml("013_AutodeskInventorDialogsFileDialo", "/InvDialogs;component/Resources/FileDialog/FileDialogRes.xaml"), "Key"));
            // The window's own XAML is in.
            Assert.Contains("filedialogui.baml", entries);
        }
    }
}
