/*
 * Drives the style library manager form on libraries written into a per-test temp folder, calling
 * its private click handlers by reflection and reaching its controls through reflection too. Modal
 * dialogs are answered by Answer, which arms a WinForms timer that polls the open forms every 50
 * ms. Because that timer ticks on the UI thread, it fires inside the dialog's own modal loop, so
 * Answer must be called before the handler that opens the dialog. The tests cover listing and
 * filtering two libraries, copying a style together with the styles it depends on, renaming,
 * deleting, and the version rules that govern migration and editing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutodeskInventor.StyleManager;
using StyleLibraryManager;
using Xunit;
using Slm = global::StyleLibraryManager.StyleLibraryManager;

namespace Style.Tests
{
    /// <summary>
    /// The style library manager's jobs, driven through its own form and handlers on style
    /// libraries made here; the modal dialogs are answered as a user would.
    /// </summary>
    public class P069_StyleLibraryManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own root, and
        /// Dispose deletes it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "slm-" + Guid.NewGuid().ToString("N"));
        private Slm _form;

        public void Dispose()
        {
            _form?.Dispose();
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Writes each (file, xml) pair into a new folder named after the library and returns that
        /// folder's path.
        /// </summary>
        private string Library(string name, params (string file, string xml)[] files)
        {
            string folder = Path.Combine(_root, name);
            Directory.CreateDirectory(folder);
            foreach ((string file, string xml) in files)
            {
                File.WriteAllText(Path.Combine(folder, file), xml);
            }
            return folder;
        }

        /// <summary>
        /// The default adds Version="2"; passing an empty string leaves the attribute out, which
        /// makes the library an older one.
        /// </summary>
        private static string Styles(string body, string version = " Version=\"2\"") => $"<Styles{version}>{body}</Styles>";

        private const string TextA = "<Style Name=\"Note\" Height=\"3.5\" /><Style Name=\"Title\" Height=\"7\" /><Style Name=\"Only A\" Height=\"2\" />";
        private const string TextB = "<Style Name=\"Note\" Height=\"3.5\" /><Style Name=\"Title\" Height=\"5\" /><Style Name=\"Only B\" Height=\"2\" />";
        private const string DimA = "<Style Name=\"Dim A\" Units=\"mm\"><Substyle Collection=\"TextStyles\" Name=\"Title\" /></Style>";

        /// <summary>
        /// Any previous form is disposed first, so only one manager form is ever open; DoEvents
        /// runs queued messages before the controls are read.
        /// </summary>
        private Slm Start()
        {
            _form?.Dispose();
            _form = new Slm();
            _form.Show();
            Application.DoEvents();
            return _form;
        }

        private T Ctl<T>(string name) => Member<T>(_form, name);

        /// <summary>
        /// The form is passed as the sender, together with EventArgs.Empty, matching the signature
        /// of every handler called here.
        /// </summary>
        private void Handler(string name) =>
            typeof(Slm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_form, new object[] { _form, EventArgs.Empty });

        /// <summary>A control of a form, held in an internal property or field.</summary>
        private static T Member<T>(object form, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            PropertyInfo property = form.GetType().GetProperty(name, flags);
            // A property is preferred over a field; if neither exists, GetField returns null and
            // the call fails with a NullReferenceException.
            return (T)(property != null ? property.GetValue(form) : form.GetType().GetField(name, flags).GetValue(form));
        }

        /// <summary>Answers the next dialog of type T once it shows.</summary>
        private static void Answer<T>(Action<T> answer) where T : Form
        {
            // A WinForms timer ticks through the message loop, so it keeps running while a modal
            // dialog's ShowDialog is pumping messages.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The manager form is left out, or Answer<Form> would match the main form instead
                // of the dialog.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !(f is Slm));
                if (dialog != null)
                {
                    // The timer is stopped before the answer runs, so each Answer handles exactly
                    // one dialog.
                    timer.Stop();
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>Opens the folder on one side through the Open button and the folder dialog.</summary>
        private void Open(int side, string folder)
        {
            // The folder dialog is shared and static, so presetting SelectedPath decides what the
            // OK answer opens.
            StyleManager.OpenDialog.SelectedPath = folder;
            Answer<Form>(dialog => dialog.DialogResult = DialogResult.OK);
            // The handler name is built from the side, giving OpenLibrary1Button_Click or
            // OpenLibrary2Button_Click.
            Handler($"OpenLibrary{side}Button_Click");
        }

        private void Collection(string internalName)
        {
            foreach (ListViewItem item in Ctl<ListView>("StyleCollectionListView").Items)
            {
                // Every item is set, so the wanted collection ends up as the only selected one.
                item.Selected = ((StyleLibraryInfo)item.Tag).InternalName == internalName;
            }
        }

        private string[] Names(int side) => Ctl<ListBox>($"Library{side}ListBox").Items.Cast<object>().Select(o => o.ToString()).ToArray();

        private void Select(int side, string name)
        {
            ListBox list = Ctl<ListBox>($"Library{side}ListBox");
            list.ClearSelected();
            // An unknown name gives index -1, and SetSelected then throws instead of selecting
            // nothing.
            list.SetSelected(list.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(name), true);
        }

        private void Filter(string button)
        {
            Ctl<RadioButton>(button).PerformClick();
        }

        [Fact]
        public void OpenTwoLibraries_ListsFillAndFiltersSplitMatchingUniqueMismatched()
        {
            string a = Library("A", ("Text Styles.xml", Styles(TextA)));
            string b = Library("B", ("Text Styles.xml", Styles(TextB)));
            Start();
            // Both sides start on the first named library, and both boxes show it.
            Assert.Equal(0, Ctl<ComboBox>("Library1ComboBox").SelectedIndex);
            // Both combo boxes start at index 0 before any folder is opened.
            Assert.Equal(0, Ctl<ComboBox>("Library2ComboBox").SelectedIndex);
            Open(1, a);
            Open(2, b);
            Collection("TextStyles");

            // Both lists are sorted by name, whatever order the XML gives.
            Assert.Equal(new[] { "Note", "Only A", "Title" }, Names(1));
            Assert.Equal(new[] { "Note", "Only B", "Title" }, Names(2));
            // Mismatch keeps names found in both libraries with different values: Title is 7 in A
            // and 5 in B, while Note is 3.5 in both.
            Filter("MismatchFilterButton");
            Assert.Equal(new[] { "Title" }, Names(1));
            Assert.Equal(new[] { "Title" }, Names(2));
            // Unique keeps the names found on one side only.
            Filter("UniqueFilterButton");
            Assert.Equal(new[] { "Only A" }, Names(1));
            Assert.Equal(new[] { "Only B" }, Names(2));
        }

        /// <summary>Opens A (Dim A uses Title) and B (another Title) and selects Dim A.</summary>
        private (string a, string b) OpenDimA(string bTextStyles)
        {
            string a = Library("A", ("Text Styles.xml", Styles(TextA)), ("Dimension Styles.xml", Styles(DimA)));
            // A null argument gives B an empty folder, so the copied style's dependency is missing
            // from the target.
            string b = bTextStyles == null ? Library("B") : Library("B", ("Text Styles.xml", Styles(bTextStyles)));
            Start();
            Open(1, a);
            Open(2, b);
            Collection("DimensionStyles");
            Select(1, "Dim A");
            return (a, b);
        }

        [Fact]
        public void CopyWithDependentStyle_DialogListsItAndBothArriveAndStayInTheTarget()
        {
            (string a, string b) = OpenDimA(TextB);
            // With Dim A selected and B open, copying from side 1 to side 2 is enabled.
            Assert.True(Ctl<Button>("Copy1To2Button").Enabled);
            string[] listed = null;
            Answer<DeepStylesDialog>(dialog =>
            {
                ListView rows = Member<ListView>(dialog, "DeepStylesListView");
                listed = rows.Items.Cast<ListViewItem>().Select(r => r.Text + " < " + r.SubItems[1].Text).ToArray();
                Member<Button>(dialog, "DeepStylesYesToAllBtn").PerformClick();
                Member<Button>(dialog, "DeepStylesOkBtn").PerformClick();
            });
            Handler("Copy1To2Button_Click");

            // Each row reads as the dependent style and, in its second column, the style that uses
            // it followed by the directory separator.
            Assert.Equal(new[] { "Title < Dim A" + Path.DirectorySeparatorChar }, listed);
            Assert.Equal(new[] { "Dim A" }, Names(2));

            // The form is rebuilt and both folders reopened, so the lists come from disk and show
            // that the copy was saved.
            Start();
            Open(1, a);
            Open(2, b);
            Collection("DimensionStyles");
            // Mismatch shows nothing: Dim A and its Title now match A's on both sides.
            Filter("MismatchFilterButton");
            Assert.Empty(Names(2));
            Filter("NoFilterButton");
            Assert.Equal(new[] { "Dim A" }, Names(2));
            Collection("TextStyles");
            Filter("MismatchFilterButton");
            Assert.Empty(Names(2));
        }

        [Fact]
        public void CopyAnsweredNo_KeepsTheTargetsOwnDependentStyle()
        {
            OpenDimA(TextB);
            // OK without Yes to All leaves the action at its default, so B keeps its own Title.
            Answer<DeepStylesDialog>(dialog => Member<Button>(dialog, "DeepStylesOkBtn").PerformClick());
            Handler("Copy1To2Button_Click");

            Assert.Equal(new[] { "Dim A" }, Names(2));
            Collection("TextStyles");
            Filter("MismatchFilterButton");
            // Title stays mismatched (7 against 5), which shows that B's Title was not
            // overwritten.
            Assert.Equal(new[] { "Title" }, Names(2));
        }

        [Fact]
        public void CopyWithTwoDependentStyles_OnlyTheOneAnsweredYesReplacesTheTargets()
        {
            const string labels = "<Style Name=\"Label\" Height=\"4\" />";
            const string dim = "<Style Name=\"Dim A\" Units=\"mm\"><Substyle Collection=\"TextStyles\" Name=\"Title\" /><Substyle Collection=\"TextStyles\" Name=\"Label\" /></Style>";
            string a = Library("A", ("Text Styles.xml", Styles(TextA + labels)), ("Dimension Styles.xml", Styles(dim)));
            // B's Label has height 6 against A's 4, so both dependencies clash with the target.
            string b = Library("B", ("Text Styles.xml", Styles(TextB + labels.Replace("4", "6"))));
            Start();
            Open(1, a);
            Open(2, b);
            Collection("DimensionStyles");
            Select(1, "Dim A");
            Answer<DeepStylesDialog>(dialog =>
            {
                // The answer that a click on the Title row's overwrite cell gives.
                ListViewItem title = Member<ListView>(dialog, "DeepStylesListView").Items.Cast<ListViewItem>().Single(r => r.Text == "Title");
                ((StyleControlLibrary.StyleListData)title.Tag).ListAction = DeepStylesDialog.eListActions.eYesAction;
                Member<Button>(dialog, "DeepStylesOkBtn").PerformClick();
            });
            Handler("Copy1To2Button_Click");

            Collection("TextStyles");
            Filter("MismatchFilterButton");
            // Title was replaced and now matches, so only Label (4 against 6) is still mismatched.
            Assert.Equal(new[] { "Label" }, Names(2));
        }

        [Fact]
        public void CopyWithMissingDependentStyle_BringsItWithoutAsking()
        {
            // B has no Title, so the copy brings it along without showing a dialog; no Answer is
            // armed, so a dialog here would wait for the user.
            OpenDimA(null);
            Handler("Copy1To2Button_Click");

            Assert.Equal(new[] { "Dim A" }, Names(2));
            Collection("TextStyles");
            Assert.Equal(new[] { "Title" }, Names(2));
        }

        [Fact]
        public void RenameAndDelete_ChangeTheLibraryAndTheReferencesToTheStyle()
        {
            string a = Library("A", ("Text Styles.xml", Styles(TextA)), ("Dimension Styles.xml", Styles(DimA)));
            Start();
            Open(1, a);
            Collection("TextStyles");
            Select(1, "Title");
            // Both answers are armed at once; each one matches only its own dialog type, so the
            // warning is answered first and the rename dialog after it.
            Answer<RenameWarningDialog>(dialog => Member<Button>(dialog, "YesButton").PerformClick());
            Answer<RenameStyleDialog>(dialog =>
            {
                dialog.NewNameTextBox.Text = "Heading";
                Member<Button>(dialog, "OKButton").PerformClick();
            });
            Handler("Rename1MenuItem_Click");
            Assert.Equal(new[] { "Heading", "Note", "Only A" }, Names(1));
            // Renaming also rewrites the Substyle reference in Dimension Styles.xml.
            Assert.Contains("Name=\"Heading\"", File.ReadAllText(Path.Combine(a, "Dimension Styles.xml")));

            Select(1, "Only A");
            Handler("Delete1MenuItem_Click");
            Assert.Equal(new[] { "Heading", "Note" }, Names(1));
            // Deleting removes the style from the XML file as well as from the list.
            Assert.DoesNotContain("Only A", File.ReadAllText(Path.Combine(a, "Text Styles.xml")));

            Select(1, "Heading");
            // Heading is still used by Dim A, so the delete is refused, the list keeps it and the
            // status box names the style that uses it.
            Handler("Delete1MenuItem_Click");
            Assert.Equal(new[] { "Heading", "Note" }, Names(1));
            Assert.Contains("Dim A", Ctl<TextBox>("StatusText1").Text);
        }

        [Fact]
        public void RenameToATakenName_IsRefused_AndTheDialogReopensWithTheReason()
        {
            string a = Library("A", ("Text Styles.xml", Styles(TextA)));
            Start();
            Open(1, a);
            Collection("TextStyles");
            Select(1, "Title");
            string reason = null;
            Answer<RenameWarningDialog>(dialog => Member<Button>(dialog, "YesButton").PerformClick());
            Answer<RenameStyleDialog>(dialog =>
            {
                dialog.NewNameTextBox.Text = "Note";
                Member<Button>(dialog, "OKButton").PerformClick();
                // This second Answer is armed only after OK is clicked, so it catches the rename
                // dialog that reopens after the refusal.
                Answer<RenameStyleDialog>(again =>
                {
                    // While the reopened dialog is up, the main form's status box holds the
                    // reason; Cancel then ends the rename.
                    reason = Ctl<TextBox>("StatusText1").Text;
                    again.DialogResult = DialogResult.Cancel;
                });
            });
            Handler("Rename1MenuItem_Click");

            Assert.Equal("Text Styles already hold a style named Note.", reason);
            // The refused rename leaves the list as it was.
            Assert.Equal(new[] { "Note", "Only A", "Title" }, Names(1));
        }

        [Fact]
        public void OlderLibrary_IsReadOnlyUntilMigrated()
        {
            // Without a Version attribute the library counts as older: it can be migrated, but it
            // is read-only.
            string old = Library("Old", ("Text Styles.xml", Styles(TextB, "")));
            string a = Library("A", ("Text Styles.xml", Styles(TextA)));
            Start();
            Open(1, a);
            Open(2, old);
            Collection("TextStyles");
            Select(2, "Only B");
            Assert.True(Ctl<Button>("MigrateButton2").Enabled);
            // The older library on side 2 can't be copied from or deleted in until it has been
            // migrated.
            Assert.False(Ctl<Button>("Copy2To1Button").Enabled);
            Assert.False(Ctl<ToolStripMenuItem>("Delete2MenuItem").Enabled);

            // Migration writes Version="2" into the file and turns the Migrate button off.
            Handler("MigrateButton2_Click");

            Assert.False(Ctl<Button>("MigrateButton2").Enabled);
            Assert.Contains("Version=\"2\"", File.ReadAllText(Path.Combine(old, "Text Styles.xml")));
            Select(2, "Only B");
            Assert.True(Ctl<Button>("Copy2To1Button").Enabled);
        }

        [Fact]
        public void NewerLibrary_CannotBeMigratedOrEdited()
        {
            string newer = Library("Newer", ("Text Styles.xml", Styles(TextB, " Version=\"3\"")));
            string path = newer;
            // GetStyleLibrary takes the path by ref.
            StyleLibrary library = StyleManager.GetStyleLibrary(ref path);

            // A version above 2 counts as newer, and such a library can be neither migrated nor
            // edited.
            Assert.Equal(StyleLibrary.VersionStatusEnum.kNewerVersion, library.VersionStatus);
            Assert.False(library.MigrationAllowed);
            Assert.False(library.EditingAllowed);
        }
    }
}
