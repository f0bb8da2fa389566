/*
 * Builds a throwaway project under the temp folder for each test: two parts (one under Parts), an
 * assembly referencing both, a drawing referencing the assembly, a text file, and a project file
 * made the application's active project. The tests drive the copy pieces against it, from file
 * selection through instructions to the processor, and read the results back from disk, where the
 * saved documents are XML with Reference elements. Dispose removes the whole root, copies
 * included.
 */
namespace DesignCopy.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Autodesk.iLogic.Common.Utility;
    using Autodesk.iLogic.iCopy;
    using Autodesk.iLogic.iCopy.Controls;
    using Autodesk.iLogic.iCopy.Data;
    using Inventor;
    using Xunit;
    using File = System.IO.File;

    public sealed class P020_DesignCopyTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own root; the workspace
        /// and every Copy destination live under it.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "P020_" + Guid.NewGuid().ToString("N"));
        private readonly ApplicationObject m_app = new ApplicationObject();
        private readonly string m_workspace;

        /// <summary>A project with a drawing of an assembly of two parts (one in a subfolder) and a text file.</summary>
        public P020_DesignCopyTests()
        {
            m_workspace = Path.Combine(m_root, "Design");
            Directory.CreateDirectory(Path.Combine(m_workspace, "Parts"));
            // Parts are saved first, then the assembly that references them, then the drawing that
            // references the assembly, so each reference names a file already on disk.
            Save(DocumentTypeEnum.kPartDocumentObject, @"Parts/Bolt.ipt");
            Save(DocumentTypeEnum.kPartDocumentObject, @"Parts/Plate.ipt");
            Save(DocumentTypeEnum.kAssemblyDocumentObject, "Frame.iam", "Parts/Bolt.ipt", "Parts/Plate.ipt");
            Save(DocumentTypeEnum.kDrawingDocumentObject, "Frame.idw", "Frame.iam");
            File.WriteAllText(Path.Combine(m_workspace, "notes.txt"), "notes");
            // The workspace path "." makes the project's own folder the workspace, so every file
            // above lies inside it.
            File.WriteAllText(Path.Combine(m_workspace, "Design.ipj"),
                "<InventorProject><ProjectPaths><ProjectPath pathtype=\"Workspace\"><Path>.</Path></ProjectPath></ProjectPaths></InventorProject>");
            // Closes the documents Save created, so none made while building the fixtures stays
            // open in the application.
            m_app.Documents.CloseAll();
            m_app.FileLocations.FileLocationsFile = Path.Combine(m_workspace, "Design.ipj");
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void CopiesTheCheckedFilesUnderAPrefix_TheCopiesPointAtEachOther()
        {
            using var controller = new iCopyController(m_app, null);
            using var form = new Form();
            var files = new MultipleFileSelectControl { Dock = DockStyle.Fill };
            form.Controls.Add(files);
            form.Show();
            files.SetActiveProject(m_app.FileLocations);
            // As the window does for a checked drawing: the files it references are checked too; Plate is cleared.
            foreach (string name in new[] { "Frame.idw", "Frame.iam", "Parts/Bolt.ipt", "Parts/Plate.ipt" })
            {
                files.SetFileSelected(new FileInfo(Path.Combine(m_workspace, name)), true);
            }
            files.SetFileSelected(new FileInfo(Path.Combine(m_workspace, "Parts/Plate.ipt")), false);

            // The prefix turns Frame.iam into New_Frame.iam, and the folder layout below the
            // workspace is kept, so Bolt lands in Copy/Parts.
            var instructions = new iCopyInstructions { WorkspacePath = files.WorkspacePath.FullName, CopiedFilePrefix = "New_", DestinationPath = Path.Combine(m_root, "Copy") };
            foreach (FileInfoEx file in files.SelectedInventorFiles)
            {
                // Each selected file is mapped to the target name RenameFileByDefault gives it;
                // Plate, no longer selected, is not in the map and is not copied.
                instructions.InventorFilesToCopy.Add(file, iCopyUtil.RenameFileByDefault(file, m_app));
            }
            using (var processor = new iCopyProcessor(instructions))
            {
                processor.Process();
            }

            string copy = Path.Combine(m_root, "Copy");
            // Paths are made relative by cutting the copy folder and its separator, then sorted so
            // the order does not depend on the file system.
            Assert.Equal(new[] { "New_Frame.iam", "New_Frame.idw", "Parts/New_Bolt.ipt" },
                Directory.GetFiles(copy, "*", SearchOption.AllDirectories).Select(f => f.Substring(copy.Length + 1)).OrderBy(f => f));
            Assert.Equal(new[] { Path.Combine(copy, "New_Frame.iam") }, References(Path.Combine(copy, "New_Frame.idw")));
            // The copied assembly points at the copy of Bolt but still at the source Plate, since
            // Plate was left out of the copy.
            Assert.Equal(new[] { Path.Combine(copy, "Parts/New_Bolt.ipt"), Path.Combine(m_workspace, "Parts/Plate.ipt") }, References(Path.Combine(copy, "New_Frame.iam")));
        }

        [Fact]
        public void DeleteRules_TheCopyKeepsNoRules_TheSourceKeepsThem()
        {
            using var addin = new ILogicAddin.Tests.AddinHost();
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            addin.Api.AddRuleWithoutRunning(part, "Grow", "Length = Length * 2");
            part.SaveAs(Path.Combine(m_workspace, "Ruled.ipt"), false);
            part.Close();
            // No prefix is set, so the copy keeps the name Ruled.ipt; DeleteRulesInOutput strips
            // rules from the copy, and the second assert shows the source keeps them.
            var instructions = new iCopyInstructions { WorkspacePath = m_workspace, DestinationPath = Path.Combine(m_root, "Copy"), DeleteRulesInOutput = true };
            instructions.InventorFilesToCopy.Add(Path.Combine(m_workspace, "Ruled.ipt"));

            using (new iCopyController(addin.Application, addin.Api))
            using (var processor = new iCopyProcessor(instructions))
            {
                processor.Process();
            }

            // Opens the file and joins its rule names with commas, so a file without rules gives
            // the empty string.
            string Rules(string file) => string.Join(",", addin.Api.get_Rules(addin.Application.Documents.Open(file)).Cast<Autodesk.iLogic.Interfaces.iLogicRule>().Select(r => r.Name));
            Assert.Equal("", Rules(Path.Combine(m_root, "Copy", "Ruled.ipt")));
            Assert.Equal("Grow", Rules(Path.Combine(m_workspace, "Ruled.ipt")));
        }

        [Fact]
        public void AFileReferencedTwiceStaysCheckedUntilBothLetGo_AFolderCheckTakesItsFiles()
        {
            var selector = new FileSelector();
            // The filter keeps the project file out of the tree, so the folder check below takes
            // five files, not six.
            selector.FileFilter = file => file.Extension != ".ipj";
            selector.SetRootDirectory(new DirectoryInfo(m_workspace));
            var bolt = new FileInfo(Path.Combine(m_workspace, "Parts/Bolt.ipt"));

            // True means the checked state changed; a second check of the same file adds a second
            // hold, and a single release keeps it checked until the second release clears it.
            Assert.True(selector.SetFileChecked(bolt, true));
            Assert.False(selector.SetFileChecked(bolt, true));
            Assert.False(selector.SetFileChecked(bolt, false));
            Assert.Contains(new FileInfoEx(bolt), selector.CheckedFiles);
            Assert.True(selector.SetFileChecked(bolt, false));
            Assert.False(selector.HasCheckedFiles);

            // The root folder checked by the user: every file under it is selected, loaded or not.
            var tree = (DevExpress.XtraTreeList.TreeList)selector.Controls[0];
            // The private after-check handler is called by reflection for the root node right
            // after Checked is set on it.
            var check = typeof(FileSelector).GetMethod("treeList1_AfterCheckNode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            tree.Nodes[0].Checked = true;
            check.Invoke(selector, new object[] { tree, new DevExpress.XtraTreeList.NodeEventArgs(tree.Nodes[0]) });
            // Ordinal order puts the capitalised names before notes.txt; files from the Parts
            // subfolder are listed by name alone.
            Assert.Equal(new[] { "Bolt.ipt", "Frame.iam", "Frame.idw", "Plate.ipt", "notes.txt" }, selector.CheckedFiles.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void TargetNames_PrefixSuffixAndReplacement_CollidingNamesAreFound()
        {
            var instructions = new iCopyInstructions
            {
                WorkspacePath = m_workspace, DestinationPath = Path.Combine(m_root, "Copy"),
                CopiedFilePrefix = "A_", CopiedFileSuffix = "_2", ToBeReplacedSubstring = "bolt", ReplacementSubstring = "Plate",
            };
            // In Bolt.ipt "bolt" is replaced by Plate though the case differs, then the prefix and
            // suffix wrap it: A_Plate_2.ipt in Copy/Parts.
            Assert.Equal(Path.Combine(m_root, "Copy", "Parts", "A_Plate_2.ipt"), instructions.GetFinalPath(new FileInfoEx(Path.Combine(m_workspace, "Parts/Bolt.ipt"))).FullName);
            // With false the name is left as it is; only the folder moves to the destination.
            Assert.Equal(Path.Combine(m_root, "Copy", "Frame.iam"), instructions.GetFinalPath(new FileInfoEx(Path.Combine(m_workspace, "Frame.iam")), false).FullName);

            instructions.InventorFilesToCopy.Add(Path.Combine(m_workspace, "Parts/Bolt.ipt"));
            instructions.InventorFilesToCopy.Add(Path.Combine(m_workspace, "Parts/Plate.ipt"));
            // Plate.ipt has no "bolt" in it yet also becomes A_Plate_2.ipt, so both sources map to
            // one target, which is reported once.
            Assert.Equal(new[] { Path.Combine(m_root, "Copy", "Parts", "A_Plate_2.ipt") }, new DestinationCollisionDetector(instructions).CollidingNames);
        }

        [Fact]
        public void LibraryFoldersAreLeftOut_ASiblingWhoseNameBeginsTheSameIsNot()
        {
            Directory.CreateDirectory(Path.Combine(m_workspace, "Lib"));
            Directory.CreateDirectory(Path.Combine(m_workspace, "Library Parts"));
            // The project file is rewritten in place with a Library path named Lib before the
            // control reads the active project.
            File.WriteAllText(Path.Combine(m_workspace, "Design.ipj"),
                "<InventorProject><ProjectPaths><ProjectPath pathtype=\"Workspace\"><Path>.</Path></ProjectPath>" +
                "<ProjectPath pathtype=\"Library\"><PathName>Standard</PathName><Path>Lib</Path></ProjectPath></ProjectPaths></InventorProject>");
            using var files = new MultipleFileSelectControl();
            files.SetActiveProject(m_app.FileLocations);

            // The library folder itself is rejected but Library Parts is kept, so the match is on
            // whole folders, not on a text prefix.
            Assert.False(files.DefaultDirectoryFilter(new DirectoryInfo(Path.Combine(m_workspace, "Lib"))));
            Assert.True(files.DefaultDirectoryFilter(new DirectoryInfo(Path.Combine(m_workspace, "Library Parts"))));
        }

        [Fact]
        public void Redirections_TheirFoldersAreRelativeToTheCopy()
        {
            string copy = Path.Combine(m_root, "Copy");
            var redirections = new RedirectionsRoot { NewLoc = new FileLoc { FullPath = Path.Combine(copy, "Asm", "Frame.iam") } };
            foreach (string name in new[] { "Asm/Sub.iam", "Asm/Parts/Nut.ipt", "Parts/Bolt.ipt" })
            {
                redirections.DatabaseRedirections.Redirection.Add(new Redirection { NewLoc = new FileLoc { FullPath = Path.Combine(copy, name) } });
            }

            redirections.MakePathsRelative();

            // The root's copy sits in Copy/Asm, the base: Asm/Sub.iam gives ".", Asm/Parts/Nut.ipt
            // gives Parts, and Parts/Bolt.ipt, one level up, gives ../Parts; RelPath holds
            // folders, not file names.
            Assert.Equal(new[] { ".", "Parts", Path.Combine("..", "Parts") }, redirections.DatabaseRedirections.Redirection.Select(r => r.NewLoc.RelPath));
        }

        private void Save(DocumentTypeEnum type, string name, params string[] references)
        {
            var document = (DocumentObject)m_app.Documents.Add(type);
            foreach (string reference in references)
            {
                document.AddReference(Path.Combine(m_workspace, reference));
            }
            document.SaveAs(Path.Combine(m_workspace, name), false);
        }

        /// <summary>
        /// Reads the file attribute of each top-level Reference element, in document order.
        /// </summary>
        private static string[] References(string file) =>
            XDocument.Load(file).Root.Elements("Reference").Select(r => (string)r.Attribute("file")).ToArray();
    }
}
