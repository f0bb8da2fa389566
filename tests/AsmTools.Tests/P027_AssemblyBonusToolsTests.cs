/*
 * Tests an assembly add-in's commands by driving them through an AsmSession. The session runs
 * scripted command lines, in which {dir} stands for its folder, and answers each queued dialog
 * with the handler in Dialogs. It also records the messages and console output. Each test then
 * checks the resulting occurrences, the files written under {dir} (looked up with the session
 * indexer), and the display names of committed transactions. The two private helpers compare a
 * transformation with the identity matrix and list those transaction names in commit order.
 */
namespace AsmTools.Tests
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Inventor;
    using Xunit;
    using File = System.IO.File;

    /// <summary>
    /// Tests in the xUnit collection "host" run one after another, never in parallel with other
    /// classes of that collection.
    /// </summary>
    [Collection("host")]
    public class P027_AssemblyBonusToolsTests
    {
        /// <summary>
        /// Visits the 16 cells with k from 0 to 15, at row k/4+1 and column k%4+1 (cells are
        /// 1-based). k%5 is 0 only for k = 0, 5, 10 and 15, which are the diagonal cells, so those
        /// must be exactly 1 and the rest exactly 0. For example, k = 6 is row 2, column 3, and 6%5
        /// = 1, so it must be 0. There is no tolerance, so a tiny rounding error fails the check.
        /// </summary>
        private static bool IsIdentity(Matrix m) => Enumerable.Range(0, 16).All(k => m.get_Cell(k / 4 + 1, k % 4 + 1) == (k % 5 == 0 ? 1 : 0));

        /// <summary>
        /// Lists the display names of committed transactions, oldest first. Tests use it to show
        /// that a command commits exactly one named transaction, and that a refused or failing
        /// command commits none.
        /// </summary>
        private static string[] Transactions(AsmSession s) => ((TransactionManagerObject)s.App.TransactionManager).CommittedTransactions.Select(t => t.DisplayName).ToArray();

        [Fact]
        public void Activate_PutsTwelveButtonsOnTheToolbarOfTheAssemblyEnvironments_DeactivateTakesThemAway()
        {
            // The toolbar can be looked up straight after construction, so the session starts with
            // the add-in already active.
            using var s = new AsmSession();
            UserInterfaceManager ui = s.App.UserInterfaceManager;
            CommandBar toolbar = ui.CommandBars["AsmBonusTools_Toolbar"];

            Assert.Equal(12, toolbar.Controls.Count);
            // The same toolbar object must appear in the panel bar lists of both the assembly and
            // the weldment environments.
            Assert.Contains(toolbar, ui.Environments["AMxAssemblyEnvironment"].PanelBar.CommandBarList.Cast<CommandBar>());
            Assert.Contains(toolbar, ui.Environments["AMxWeldmentEnvironment"].PanelBar.CommandBarList.Cast<CommandBar>());
            s.AddIn.Deactivate();
            // Compares the whole set of remaining definition names, so any definition other than
            // the cancel-selection one left behind by Deactivate fails the test.
            Assert.Equal(new[] { "AsmBonusTools_CancelComponentSelection" }, s.App.CommandManager.ControlDefinitions.Cast<ControlDefinition>().Select(d => d.InternalName));
            // Activates again so the session is disposed with the add-in active, as it was when
            // the test started.
            s.AddIn.Activate(new AddInSiteObject(s.App), false);
        }

        [Fact]
        public void NewPartAndNewAssembly_AreSavedAndPlacedAtTheOrigin_EachThroughTheChangeProcessor()
        {
            using var s = new AsmSession();
            // Each run line is followed by the path that answers that command's file dialog.
            // Placed occurrences are named after their file with ":1".
            s.Run("new assembly\nrun AsmBonusTools_AddPart\n{dir}/Bracket.ipt\nrun AsmBonusTools_AddAssembly\n{dir}/Frame.iam");

            Assert.Equal(new[] { "Bracket:1", "Frame:1" }, s.Names(s.Assembly.ComponentDefinition.Occurrences));
            // An identity transformation means each new component sits at the assembly origin.
            Assert.True(s.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().All(o => IsIdentity(o.Transformation)));
            Assert.True(File.Exists(s["Bracket.ipt"]) && File.Exists(s["Frame.iam"]));
            Assert.Equal(new[] { "New Part at Origin", "New Assembly at Origin" }, Transactions(s));
            // The output records each file dialog with its title and filter.
            Assert.Contains("file dialog Create Part [Part Files (*.ipt)|*.ipt]", s.Output.ToString());
        }

        [Fact]
        public void SaveAndReplace_ReplacesThePickedOccurrence_SaveAndReplaceAll_EveryOccurrenceOfItsFile()
        {
            using var s = new AsmSession();
            s.Assemble("Pin", "Pin", "Pin");
            // Pin:1 alone becomes Pin2. Then, with Pin:2 picked, SaveAndReplaceAll replaces both
            // remaining Pin occurrences with Pin3, and they are renamed Pin3:1 and Pin3:2.
            s.Run("select Pin:1\nrun AsmBonusTools_SaveAndReplace\n{dir}/Pin2.ipt\nselect Pin:2\nrun AsmBonusTools_SaveAndReplaceAll\n{dir}/Pin3.ipt");

            Assert.Equal(new[] { "Pin2:1", "Pin3:1", "Pin3:2" }, s.Names(s.Assembly.ComponentDefinition.Occurrences));
            Assert.True(File.Exists(s["Pin2.ipt"]) && File.Exists(s["Pin3.ipt"]));
        }

        [Fact]
        public void RenameBrowserNodes_NamesTheOccurrencesAfterTheirPartNumbers()
        {
            using var s = new AsmSession();
            s.Assemble("Shaft", "Nut", "Shaft");
            // This handler runs on the next form the command shows. It chooses the part-number
            // naming, applies it, then closes the form.
            s.Dialogs.Enqueue(form =>
            {
                ((ComboBox)form.Controls.Find("cboBrowserType", true).Single()).SelectedItem = "Part Number";
                AsmSession.Click(form, "cmdApply");
                AsmSession.Click(form, "cmdClose");
            });
            s.Run("run AsmBonusTools_RenameBrowserNodes");

            // The expected names show Shaft's part number as Part1 and Nut's as Part2. The two
            // Shaft occurrences share that number and are numbered :1 and :2 in browser order.
            Assert.Equal(new[] { "Part1:1", "Part2:1", "Part1:2" }, s.Names(s.Assembly.ComponentDefinition.Occurrences));
        }

        [Fact]
        public void GroundAndRoot_GroundsConstrainsToTheOriginAndPutsFirst_TheOptionsAreKept()
        {
            using var s = new AsmSession();
            s.Assemble("Base", "Plate");
            s.Run("run AsmBonusTools_GroundAndRoot");
            // The form stays open after Run returns, so the test edits its check boxes and makes
            // the selection while it is shown.
            Form form = AsmSession.Open<Form>("GroundAndRootForm");
            ((CheckBox)form.Controls.Find("CheckBoxCreateConstraint", true).Single()).Checked = true;
            ((CheckBox)form.Controls.Find("CheckBoxReposition", true).Single()).Checked = true;
            s.Run("select Plate:1");
            AsmSession.Click(form, "ButtonOK");

            // Occurrence collections are 1-based, so index 1 being Plate:1 shows the picked
            // component was moved to the top.
            ComponentOccurrence plate = s.Assembly.ComponentDefinition.Occurrences[1];
            Assert.Equal("Plate:1", plate.Name);
            Assert.True(plate.Grounded && IsIdentity(plate.Transformation));
            // The constraints to the origin give Plate three constraints.
            Assert.Equal(3, plate.Constraints.Count);
            s.Run("run AsmBonusTools_GroundAndRoot");
            // Running the command again opens a form whose reposition box is already ticked, so
            // the options outlive the form.
            Assert.True(((CheckBox)AsmSession.Open<Form>("GroundAndRootForm").Controls.Find("CheckBoxReposition", true).Single()).Checked);
        }

        [Fact]
        public void DeriveComponent_MakesAPartThatDerivesThePickedComponent()
        {
            using var s = new AsmSession();
            s.Assemble("Housing");
            s.Run("select Housing:1\nrun AsmBonusTools_DeriveComponent\n{dir}/Housing-derived.ipt");

            // After saving, the derived part becomes the active document, and its file names the
            // source part in a Reference element.
            Assert.Equal(s["Housing-derived.ipt"], s.App.ActiveDocument.FullFileName);
            Assert.Contains("<Reference file=\"" + s["Housing.ipt"] + "\" />", File.ReadAllText(s["Housing-derived.ipt"]));
        }

        [Fact]
        public void PlaceAtComponentOrigin_PlacesTheFilesAndRecordsFlushConstraintsToThePickedComponent()
        {
            using var s = new AsmSession();
            // The Bolt and Washer parts must exist on disk before the command can place them.
            s.Run("new part\nsave {dir}/Bolt.ipt\nnew part\nsave {dir}/Washer.ipt");
            s.Assemble("Hub");
            // One file-dialog answer can hold several files separated by '|'. Each file is placed
            // and tied to Hub:1.
            s.Run("select Hub:1\nrun AsmBonusTools_PlaceAtComponentOrigin\n{dir}/Bolt.ipt|{dir}/Washer.ipt\nsave {dir}/Top.iam");

            Assert.Equal(new[] { "Hub:1", "Bolt:1", "Washer:1" }, s.Names(s.Assembly.ComponentDefinition.Occurrences));
            // Occurrences[1] is Hub:1, which carries three flush constraints for each of the two
            // placed files, six in all.
            Assert.Equal(6, s.Assembly.ComponentDefinition.Occurrences[1].Constraints.Count);
            // The saved assembly shows the sixth constraint: a zero-offset, unsuppressed flush
            // between Washer:1's YZ plane and Hub:1's YZ plane.
            Assert.Contains("<Constraint name=\"Flush:6\" kind=\"Flush\" one=\"Washer:1|YZ Plane\" two=\"Hub:1|YZ Plane\" offset=\"0\" suppressed=\"false\" />", File.ReadAllText(s["Top.iam"]));
        }

        [Fact]
        public void AlphaSort_OrdersTheOccurrencesByName()
        {
            using var s = new AsmSession();
            s.Assemble("zeta", "Alpha", "zeta", "Mid");
            s.Run("run AsmBonusTools_AlphaSort");

            // Duplicate names stay together, with zeta:1 before zeta:2.
            Assert.Equal(new[] { "Alpha:1", "Mid:1", "zeta:1", "zeta:2" }, s.Names(s.Assembly.ComponentDefinition.Occurrences));
            Assert.Equal(new[] { "Sort Components Alphabetically", "Sort Components Alphabetically" }, Transactions(s));
        }

        [Fact]
        public void DOFAnalysis_ListsNoFreedomForAGroundedComponent_APickedRowShowsItsDegrees()
        {
            using var s = new AsmSession();
            s.Assemble("Frame", "Slider");
            // Frame:1 is Occurrences[1]. Grounding it gives it zero freedom in the list.
            s.Assembly.ComponentDefinition.Occurrences[1].Grounded = true;
            s.Run("run AsmBonusTools_DOFAnalysis");
            Form form = AsmSession.Open<Form>("DOFAnalysisForm");
            ListView list = (ListView)form.Controls.Find("lsvComponents", true).Single();

            // Each row is turned into one string of its subitem texts joined by spaces: the
            // occurrence name followed by two counts.
            Assert.Equal(new[] { "Frame:1 0 0", "Slider:1 3 3" }, list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))));
            list.Items[1].Selected = true;
            // ListView rows are 0-based and occurrences 1-based, so selecting row 1 turns on the
            // display for Slider:1, Occurrences[2].
            Assert.True(s.Assembly.ComponentDefinition.Occurrences[2].ShowDegreesOfFreedom);
            AsmSession.Click(form, "btnCancel");
            // Cancel turns the degree-of-freedom display off again.
            Assert.False(s.Assembly.ComponentDefinition.Occurrences[2].ShowDegreesOfFreedom);
        }

        /// <summary>
        /// Builds Cart.iam, which holds the subassembly Axle.iam (containing Wheel) and a loose
        /// Wheel part, so exactly one subassembly qualifies for a substitute. Answering "Yes"
        /// accepts the confirmation message that comes next.
        /// </summary>
        private static void Cart(AsmSession s)
        {
            s.Assemble("Wheel");
            s.Run("save {dir}/Axle.iam\nnew assembly\nplace {dir}/Axle.iam\nplace {dir}/Wheel.ipt\nsave {dir}/Cart.iam");
            s.MessageAnswer = "Yes";
        }

        [Fact]
        public void CreateSubstitutes_DerivesAPartForEachSubAssembly_ItsSubstituteStateIsUsedInTheAssembly()
        {
            using var s = new AsmSession();
            Cart(s);
            // The suffix box, ticked at the start, stays ticked when a prefix is added.
            s.Dialogs.Enqueue(form =>
            {
                ((CheckBox)form.Controls.Find("cbPrefix", true).Single()).Checked = true;
                form.Controls.Find("txtPrefix", true).Single().Text = "S_";
                AsmSession.Click(form, "btnApply");
                AsmSession.Click(form, "btnOk");
            });
            // The file name S_Axle_SUB.ipt shows the prefix S_ and the suffix _SUB applied
            // together around the subassembly's name.
            s.Run("run AsmBonusTools_CreateSubstitutes");

            Assert.Equal(new[] { "1 substitutes will be created. Continue?" }, s.Messages);
            // Occurrences[1] is Axle:1, whose active model state becomes the new substitute state.
            Assert.Equal("Substitute1", s.Assembly.ComponentDefinition.Occurrences[1].ActiveModelState);
            // The subassembly file records the substitute part, and that part's file references
            // the subassembly back.
            Assert.Contains("substitute=\"" + s["S_Axle_SUB.ipt"] + "\" />", File.ReadAllText(s["Axle.iam"]));
            Assert.Contains("<Reference file=\"" + s["Axle.iam"] + "\" />", File.ReadAllText(s["S_Axle_SUB.ipt"]));
        }

        [Fact]
        public void CreateSubstitutes_AnAddInThatNamesTheNewFiles_GivesTheSubstituteItsName()
        {
            using var s = new AsmSession();
            Cart(s);
            // The handler names the single new file AX-0001 and reports the event as handled. The
            // substitute then takes that name in place of the prefix and suffix naming.
            s.App.FileUIEvents.OnPopulateFileMetadata += (ObjectCollection files, string formulae, NameValueMap context, out HandlingCodeEnum code) =>
            {
                files.Cast<FileMetadata>().Single().FileName = "AX-0001";
                code = HandlingCodeEnum.kEventHandled;
            };
            // Accepts the dialog's defaults unchanged.
            s.Dialogs.Enqueue(form => AsmSession.Click(form, "btnOk"));
            s.Run("run AsmBonusTools_CreateSubstitutes");

            Assert.Contains("substitute=\"" + s["AX-0001.ipt"] + "\" />", File.ReadAllText(s["Axle.iam"]));
        }

        [Fact]
        public void LinkModelStates_ActivatesTheChosenState_ComponentsWithAStateOfThatNameFollow()
        {
            using var s = new AsmSession();
            s.Assemble("Spring");
            s.Run("save {dir}/Damper.iam\nnew assembly\nplace {dir}/Damper.iam\nplace {dir}/Spring.ipt");
            // Both Damper and the top assembly get a "Compressed" state, so the linked state
            // exists at both levels.
            AssemblyDocument damper = (AssemblyDocument)s.Assembly.ComponentDefinition.Occurrences[1].Definition.Document;
            ((ModelStatesObject)damper.ComponentDefinition.ModelStates).Add("Compressed");
            ((ModelStatesObject)s.Assembly.ComponentDefinition.ModelStates).Add("Compressed");
            s.Dialogs.Enqueue(form =>
            {
                ((ListView)form.Controls.Find("ListView_LinkLODs", true).Single()).Items[1].Selected = true;
                AsmSession.Click(form, "Button_OK");
            });
            // A saved assembly: an unsaved one is saved first, and the host stand-in saves no unnamed document.
            s.Run("save {dir}/Top.iam\nrun AsmBonusTools_LinkModelStates\nok");

            Assert.Equal("Compressed", s.Assembly.ComponentDefinition.ModelStates.ActiveModelState.Name);
            // Damper follows the top assembly into Compressed. Spring, a part with no state of
            // that name, stays on Primary.
            Assert.Equal(new[] { "Compressed", "Primary" }, s.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Select(o => o.ActiveModelState));
            Assert.Contains("prompt : The assembly must be saved before its model state is linked. Continue? [ok cancel]", s.Output.ToString());
        }

        [Fact]
        public void WithoutAnAssembly_ACommandSaysSo_AButtonThatTheDocumentTurnedOffIsRefused()
        {
            using var s = new AsmSession();
            s.Run("new part\nrun AsmBonusTools_AlphaSort");
            // With a part active, the command shows one message and commits no transaction.
            Assert.Equal(new[] { "This command needs an active assembly." }, s.Messages);
            Assert.Empty(Transactions(s));

            s.Run("new assembly");
            // Activating a positional representation makes the document turn the AddPart button
            // off.
            s.Assembly.ComponentDefinition.RepresentationsManager.PositionalRepresentations.Add("Open").Activate();
            s.Run("run AsmBonusTools_AddPart");
            // Carriage returns are removed so the check holds whatever line endings the output
            // uses.
            Assert.EndsWith("AsmBonusTools_AddPart is disabled\n", s.Output.ToString().Replace("\r", ""));
        }

        [Fact]
        public void ARequestThatFails_ReportsItsMessage_AndChangesNothing()
        {
            using var s = new AsmSession();
            // The missing subfolder makes creating the new part fail.
            s.Run("new assembly\nrun AsmBonusTools_AddPart\n{dir}/missing/Bracket.ipt");

            Assert.Equal(new[] { "The component could not be created." }, s.Messages);
            Assert.Equal("The component could not be created.", s.App.StatusBarText);
            // Neither an occurrence nor a transaction is left behind, and the failure text reaches
            // both the message and the status bar.
            Assert.Equal(0, s.Assembly.ComponentDefinition.Occurrences.Count);
            Assert.Empty(Transactions(s));
        }
    }
}
