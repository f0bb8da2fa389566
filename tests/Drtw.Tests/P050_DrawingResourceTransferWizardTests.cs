/*
 * Drives the wizard end to end: each test builds drawings in its own temp folder by saving an
 * empty drawing and appending resource elements to its XML, then presses the wizard's buttons and
 * checks its tree, target list, log and the saved targets. A WinForms timer answers whatever
 * dialog is open and records its title and text in m_dialogs, and targets reach the open-file
 * dialog through a pipe put in place of standard input. Controls and private fields are reached by
 * name through reflection. The constructor creates the host's per-user registry key; Dispose
 * deletes it along with the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Drawing_Resource_Transfer_Wizard;
using Microsoft.Win32;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Drtw.Tests
{
    /// <summary>
    /// The wizard as its Main starts it, shown and driven through its own buttons. Its modal dialogs are answered
    /// as a user would (open the remembered source file, close the skipped-files list); the server and the Windows
    /// open-file dialog for the targets are the stand-ins of stubs/HostNative, whose dialog reads the files from
    /// standard input, where the test types them.
    /// </summary>
    public class P050_DrawingResourceTransferWizardTests : IDisposable
    {
        /// <summary>
        /// POSIX calls from libc, used only by AddTargets to swap the process's standard input for
        /// a pipe the test writes.
        /// </summary>
        [DllImport("libc")]
        private static extern int pipe(int[] fds);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// Lets Get and the dialog readers reach the wizard's private controls and fields as well
        /// as its public ones.
        /// </summary>
        private const BindingFlags Member = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "drtw-" + Guid.NewGuid().ToString("N"));
        private readonly string m_hostKey;
        /// <summary>
        /// The text of each answered dialog, in the order answered; tests assert it empty when no
        /// dialog should have appeared.
        /// </summary>
        private readonly List<string> m_dialogs = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread whenever messages are pumped, including inside a
        /// modal dialog's loop, so AnswerDialogs can close dialogs that a button click opened and
        /// is still waiting on.
        /// </summary>
        private readonly WinForms.Timer m_answer = new WinForms.Timer { Interval = 50 };
        private readonly DRTransferWizard m_wizard;
        /// <summary>
        /// Set by the pause test: AnswerDialogs resumes only while this is true, and m_resumed
        /// records that it did.
        /// </summary>
        private bool m_pause;
        private bool m_resumed;

        public P050_DrawingResourceTransferWizardTests()
        {
            Directory.CreateDirectory(m_dir);
            // The host's installation leaves its per-user key; the wizard keeps its options below it.
            Type registryUtil = typeof(DRTransferWizard).Assembly.GetType("Drawing_Resource_Transfer_Wizard.RegistryUtil");
            var version = new Inventor.ApplicationObject().SoftwareVersion;
            // RegistryUtil and its format field are not public, so both are read by reflection;
            // the format is filled with the host's major and minor version.
            m_hostKey = string.Format((string)registryUtil.GetField("cInvRegistryKeyFormat", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), version.Major, version.Minor);
            // The handle is closed at once; only the key's existence is needed.
            Registry.CurrentUser.CreateSubKey(m_hostKey).Close();
            m_wizard = new DRTransferWizard();
            m_answer.Tick += AnswerDialogs;
            m_answer.Start();
            m_wizard.Show();
        }

        public void Dispose()
        {
            // The timer goes first, so no tick reads the wizard's controls through Get after the
            // wizard is disposed.
            m_answer.Dispose();
            m_wizard.Dispose();
            // With false, a key that is already gone raises no exception.
            Registry.CurrentUser.DeleteSubKeyTree(m_hostKey, false);
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void SourceTreeListsTheDrawingsBordersTitleBlocksAndSketchedSymbols()
        {
            // The border marked default does not show in the tree below; only the named borders
            // do.
            string source = Drawing("source.idw", Res("Border", "Default Border", isDefault: true), Res("Border", "Frame A3"), Res("Border", "Frame A4"),
                Res("TitleBlock", "ISO Title"), Res("SketchedSymbol", "Weld Note"));

            OpenSource(source);

            Assert.Equal(source, Get<WinForms.TextBox>("TextBoxSrcDrw").Text);
            // Tree gives the root line and then one line per category, each "text: children joined
            // with commas".
            Assert.Equal(new[] { "Drawing Resources: Borders, Title Blocks, Sketched Symbols", "Borders: Frame A3, Frame A4", "Title Blocks: ISO Title", "Sketched Symbols: Weld Note" }, Tree());
            Assert.True(Get<WinForms.Button>("NextButton").Enabled);
            Assert.Empty(m_dialogs);
        }

        [Fact]
        public void SourceResourceWithAMissingLinkedImageIsLeftOutAndListedWithItsReason()
        {
            string missing = Path.Combine(m_dir, "logo.bmp");
            // The sketched symbol links an image at a path never written, so it is left out while
            // the title block stays.
            OpenSource(Drawing("source.idw", Res("TitleBlock", "ISO Title"), Res("SketchedSymbol", "Logo", new XElement("Image", new XAttribute("file", missing), new XAttribute("linked", true)))));

            // A category whose only resource was skipped still shows, with nothing after its
            // colon.
            Assert.Equal(new[] { "Drawing Resources: Borders, Title Blocks, Sketched Symbols", "Borders: ", "Title Blocks: ISO Title", "Sketched Symbols: " }, Tree());
            Assert.Equal(new[] { "Skipped Resources: Logo - The linked image " + missing + " is missing." }, m_dialogs);
        }

        [Fact]
        public void NextNeedsACheckedResourceAndACategoryChecksItsResources()
        {
            OpenSource(Drawing("source.idw", Res("Border", "Frame A3"), Res("Border", "Frame A4"), Res("TitleBlock", "ISO Title")));
            var categories = Get<WinForms.TreeView>("TreeViewDrwRes").Nodes[0].Nodes;

            // Unchecking a category unchecks its resources, yet Next stays enabled because the
            // title block is still checked.
            categories[0].Checked = false;
            Assert.All(categories[0].Nodes.Cast<WinForms.TreeNode>(), n => Assert.False(n.Checked));
            Assert.True(Get<WinForms.Button>("NextButton").Enabled);
            // Unchecking the only title block unchecks its category too, and with no resource
            // checked, Next is disabled.
            categories[1].Nodes[0].Checked = false;
            Assert.False(categories[1].Checked);
            Assert.False(Get<WinForms.Button>("NextButton").Enabled);
            // Checking one border checks its category again and enables Next.
            categories[0].Nodes[1].Checked = true;
            Assert.True(categories[0].Checked);
            Assert.True(Get<WinForms.Button>("NextButton").Enabled);
        }

        [Fact]
        public void TargetsThatCannotTakeTheResourcesAreRefusedWithTheirReason()
        {
            string source = Drawing("source.idw", Res("Border", "Frame A3"));
            string good = Drawing("good.idw");
            string readOnly = Drawing("readonly.idw");
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);
            string newer = Drawing("newer.idw");
            // Rewrites the created attribute in the saved XML so the wizard refuses the file as
            // made by a newer release.
            File.WriteAllText(newer, File.ReadAllText(newer).Replace("created=\"2027.2\"", "created=\"2031.0\""));
            string part = Path.Combine(m_dir, "part.idw");
            var app = new Inventor.ApplicationObject();
            // A part document saved under an .idw name, so the extension alone does not make a
            // file a drawing.
            app.Documents.Add(Inventor.DocumentTypeEnum.kPartDocumentObject).SaveAs(part, false);
            OpenSource(source);

            // The source itself is offered as a target as well, and is refused.
            AddTargets(good, readOnly, newer, part, source);

            Assert.Equal(new[] { good }, Targets());
            string canNotWrite = "The file is read-only or locked: it cannot be opened for writing.", readOnlyReason = "The file is read-only.";
            Assert.Single(m_dialogs);
            // Either read-only reason is accepted; the other reasons are fixed and listed in the
            // order the files were added.
            Assert.Contains(m_dialogs[0], new[] { canNotWrite, readOnlyReason }.Select(reason =>
                "Skipped Files: readonly.idw - " + reason + "; newer.idw - The file was made by a newer release.; part.idw - The file is not a drawing.; source.idw - The file is the source drawing."));
            // Restores the attribute before Dispose deletes the folder.
            File.SetAttributes(readOnly, FileAttributes.Normal);
        }

        [Fact]
        public void CopyWithoutReplaceSkipsATargetThatHasTheResourceAndCopiesIntoTheOthers()
        {
            // The source's Frame A3 holds the text "new frame", and the holding target already has
            // a Frame A3 with "old frame", so the two conflict.
            string source = Drawing("source.idw", Res("Border", "Frame A3", new XElement("TextBox", "new frame")), Res("TitleBlock", "ISO Title"), Res("SketchedSymbol", "Weld Note"));
            string fresh = Drawing("fresh.idw");
            string holding = Drawing("holding.idw", Res("Border", "Frame A3", new XElement("TextBox", "old frame")));
            OpenSource(source);
            AddTargets(fresh, holding);

            string log = Copy(replaceExisting: false);

            Assert.Equal(new[] { "Border Frame A3: new frame", "TitleBlock ISO Title: ", "SketchedSymbol Weld Note: " }, Saved(fresh));
            Assert.Equal(new[] { "Border Frame A3: old frame" }, Saved(holding));
            // Without replace, the conflicting resource fails, the rest are skipped for that
            // target, and it is closed unsaved; the fresh target gets all three.
            Assert.Contains("Copy Frame A3 to " + holding + ": Failed", log);
            Assert.Contains("Copy ISO Title to " + holding + ": Skipped", log);
            Assert.Contains("Not saved, resources were skipped: " + holding, log);
            Assert.DoesNotContain(holding, OpenDrawings());
            Assert.Contains("Copy Weld Note to " + fresh + ": OK", log);
            Assert.Equal("Done; some resources were skipped (see the log).", Get<WinForms.Label>("LabelProcessCompleted").Text);
        }

        [Fact]
        public void CopyWithReplaceOverwritesTheTargetsResourceAndCarriesTheCustomPropertiesItShows()
        {
            // The title block's text box shows a custom property of the drawing; AddCustomProperty
            // gives the source that property under the same property set id.
            string source = Drawing("source.idw", Res("TitleBlock", "ISO Title", new XElement("TextBox",
                "<Property Document='drawing' FormatID='{D5CDD505-2E9C-101B-9397-08002B2CF9AE}' PropertyID='2'>Checked by</Property>")));
            AddCustomProperty(source, "Checked by", "JS");
            string holding = Drawing("holding.idw", Res("TitleBlock", "ISO Title", new XElement("TextBox", "old")));
            OpenSource(source);
            AddTargets(holding);

            string log = Copy(replaceExisting: true);

            Assert.Equal(new[] { "TitleBlock ISO Title: <Property Document='drawing' FormatID='{D5CDD505-2E9C-101B-9397-08002B2CF9AE}' PropertyID='2'>Checked by</Property>" }, Saved(holding));
            // The target now holds the property value, carried over with the replaced title block.
            Assert.Equal("JS", XDocument.Load(holding).Descendants("Property").Single(p => (string)p.Attribute("name") == "Checked by").Value);
            Assert.Contains("Replace existing resources: True", log);
            Assert.Equal("All resources were copied.", Get<WinForms.Label>("LabelProcessCompleted").Text);
        }

        [Fact]
        public void PauseHoldsTheCopyUntilResume()
        {
            OpenSource(Drawing("source.idw", Res("Border", "Frame A3"), Res("TitleBlock", "ISO Title")));
            string target = Drawing("target.idw");
            AddTargets(target);
            m_pause = true;
            // Pause as soon as the pause window is up and the log moves on; Resume comes from AnswerDialogs.
            Get<WinForms.TextBox>("TextBoxProgress").TextChanged += (sender, e) =>
            {
                var pauseWindow = WinForms.Application.OpenForms.OfType<ThreadDlg>().FirstOrDefault(f => f.Visible);
                if (m_pause && pauseWindow != null)
                {
                    ((WinForms.Button)typeof(ThreadDlg).GetField("PauseButton", Member).GetValue(pauseWindow)).PerformClick();
                }
            };

            string log = Copy(replaceExisting: false);

            // Proves the copy really paused and resumed before it finished.
            Assert.True(m_resumed);
            Assert.Equal(new[] { "Border Frame A3: ", "TitleBlock ISO Title: " }, Saved(target));
            Assert.Contains("Copy ISO Title to " + target + ": OK", log);
        }

        // --- the wizard's pages, driven through its buttons

        private void OpenSource(string file)
        {
            // The remembered file name and folder are written first, so the Open Source Drawing
            // dialog opened by Next comes up on this file and AnswerDialogs only accepts it.
            object registry = Get<object>("RegUtil");
            registry.GetType().GetMethod("WriteSourceFilename").Invoke(registry, new object[] { Path.GetFileName(file) });
            registry.GetType().GetMethod("WriteSourceInitialFolder").Invoke(registry, new object[] { m_dir });
            Get<WinForms.Button>("NextButton").PerformClick();
        }

        private void AddTargets(params string[] files)
        {
            // Typed on standard input: one file a line, an empty line ends.
            int[] fds = new int[2];
            // fds[0] is the read end and fds[1] the write end.
            pipe(fds);
            // Puts the read end on descriptor 0, so the open-file dialog reads standard input from
            // the pipe.
            dup2(fds[0], 0);
            // Descriptor 0 still refers to the read end, so the extra descriptor can go.
            close(fds[0]);
            // One path per line and one more newline for the closing empty line; for a.idw and
            // b.idw this gives "a.idw\nb.idw\n\n".
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", files) + "\n\n");
            // The whole list is written before Next opens the dialog; the pipe's buffer holds it
            // until read.
            write(fds[1], bytes, (IntPtr)bytes.Length);
            // Closing the write end lets the reader see end of file after the data.
            close(fds[1]);
            Get<WinForms.Button>("NextButton").PerformClick();
        }

        private string Copy(bool replaceExisting)
        {
            // Next with the replace choice between the first and second click, then two more;
            // after the last, the wizard must be on its Complete tab, so the copy has finished by
            // the time this returns.
            Get<WinForms.Button>("NextButton").PerformClick();
            Get<WinForms.RadioButton>(replaceExisting ? "RadioButtonYes" : "RadioButtonNo").PerformClick();
            Get<WinForms.Button>("NextButton").PerformClick();
            Get<WinForms.Button>("NextButton").PerformClick();
            Assert.Same(Get<WinForms.TabPage>("TabPageComplete"), Get<WinForms.TabControl>("TabControlWizard").SelectedTab);
            return Get<WinForms.TextBox>("TextBoxComplete").Text;
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            // A snapshot, because closing a form changes OpenForms while it is being walked.
            foreach (WinForms.Form form in WinForms.Application.OpenForms.Cast<WinForms.Form>().ToList())
            {
                // Resumes a paused copy once the wizard shows Paused and Next is enabled, then
                // clears m_pause so it happens only once.
                if (form == m_wizard && m_pause && Get<WinForms.Label>("LabelStatus").Text == "Paused" && Get<WinForms.Button>("NextButton").Enabled)
                {
                    m_pause = false;
                    m_resumed = true;
                    Get<WinForms.Button>("NextButton").PerformClick();
                }
                // The wizard, the pause window and hidden forms are never answered.
                if (form == m_wizard || form is ThreadDlg || !form.Visible)
                {
                    continue;
                }
                if (form is FileListDlg)
                {
                    var list = (WinForms.ListView)form.GetType().GetField("ListViewSkippedFiles", Member).GetValue(form);
                    // Records the title and one "name - reason" entry per skipped item, joined
                    // with "; ", e.g. "Skipped Files: part.idw - The file is not a drawing.".
                    m_dialogs.Add(form.Text + ": " + string.Join("; ", list.Items.Cast<WinForms.ListViewItem>().Select(i => Path.GetFileName(i.Text) + " - " + i.SubItems[1].Text)));
                    form.Close();
                }
                else if (form.Text == "Open Source Drawing" && form.AcceptButton != null)
                {
                    form.AcceptButton.PerformClick();
                }
                else
                {
                    // Any other dialog is recorded with its msgbox_text field; a form without that
                    // field gives just "title: ", since concatenating null adds nothing.
                    m_dialogs.Add(form.Text + ": " + form.GetType().GetField("msgbox_text", Member)?.GetValue(form));
                    form.Close();
                }
            }
        }

        private T Get<T>(string name)
        {
            Type type = m_wizard.GetType();
            // A property of that name wins over a field; if neither exists, GetField returns null
            // and the call throws.
            return (T)(type.GetProperty(name, Member)?.GetValue(m_wizard) ?? type.GetField(name, Member).GetValue(m_wizard));
        }

        private IEnumerable<string> Tree()
        {
            var root = Get<WinForms.TreeView>("TreeViewDrwRes").Nodes[0];
            return new[] { root }.Concat(root.Nodes.Cast<WinForms.TreeNode>())
                .Select(n => n.Text + ": " + string.Join(", ", n.Nodes.Cast<WinForms.TreeNode>().Select(c => c.Text)));
        }

        private IEnumerable<string> OpenDrawings() =>
            ((Inventor.InventorServer)Get<object>("InvUtil").GetType().GetField("InvApp", Member).GetValue(Get<object>("InvUtil")))
                .Documents.Cast<Inventor.Document>().Select(d => d.FullFileName);

        private IEnumerable<string> Targets() =>
            Get<WinForms.ListView>("ListViewTargets").Items.Cast<WinForms.ListViewItem>().Select(i => (string)i.Tag);

        // --- drawings of the host stand-in

        private string Drawing(string name, params XElement[] resources)
        {
            string file = Path.Combine(m_dir, name);
            var app = new Inventor.ApplicationObject();
            var drawing = app.Documents.Add(Inventor.DocumentTypeEnum.kDrawingDocumentObject);
            drawing.SaveAs(file, false);
            drawing.Close();
            XDocument xml = XDocument.Load(file);
            // Resources are appended to the root of the saved XML, after whatever the empty
            // drawing already holds.
            xml.Root.Add(resources);
            xml.Save(file);
            return file;
        }

        private static XElement Res(string kind, string name, params object[] content) => Res(kind, name, false, content);

        private static XElement Res(string kind, string name, bool isDefault, params object[] content) =>
            new XElement(kind, new XAttribute("name", name), isDefault ? new XAttribute("default", true) : null, content);

        private static void AddCustomProperty(string file, string name, string value)
        {
            var app = new Inventor.ApplicationObject();
            var drawing = app.Documents.Open(file);
            // Add takes the value first and the name second.
            drawing.PropertySets["{D5CDD505-2E9C-101B-9397-08002B2CF9AE}"].Add(value, name);
            drawing.Save();
            drawing.Close();
        }

        private static IEnumerable<string> Saved(string file)
        {
            var drawing = (Inventor.DrawingDocument)new Inventor.ApplicationObject().Documents.Open(file);
            // Reopens the file and lists borders, then title blocks, then sketched symbols, each
            // as "Kind Name: texts".
            return drawing.BorderDefinitions.Cast<Inventor.BorderDefinition>().Select(r => "Border " + r.Name + ": " + Texts(r.Sketch))
                .Concat(drawing.TitleBlockDefinitions.Cast<Inventor.TitleBlockDefinition>().Select(r => "TitleBlock " + r.Name + ": " + Texts(r.Sketch)))
                .Concat(drawing.SketchedSymbolDefinitions.Cast<Inventor.SketchedSymbolDefinition>().Select(r => "SketchedSymbol " + r.Name + ": " + Texts(r.Sketch)))
                .ToList();
        }

        private static string Texts(Inventor.DrawingSketch sketch) =>
            string.Join(" ", sketch.TextBoxes.Cast<Inventor.TextBox>().Select(t => t.FormattedText));
    }
}
