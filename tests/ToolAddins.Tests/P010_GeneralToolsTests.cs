namespace ToolAddins.Tests
{
    using System;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using GeneralTools.GeneralTools;
    using Inventor;
    using Microsoft.Win32;
    using Xunit;
    using WordApplication = Microsoft.Office.Interop.Word.ApplicationClass;

    public class P010_GeneralToolsTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own drawing file under the temp folder.
        /// </summary>
        private readonly string m_drawing = Path.Combine(Path.GetTempPath(), "P010-" + Guid.NewGuid().ToString("N") + ".idw");
        private readonly ApplicationObject m_application = new ApplicationObject();
        private readonly StandardAddInServer m_addIn = new StandardAddInServer();

        public P010_GeneralToolsTests()
        {
            // There are two notes; the second holds a line break, which reaches proofing as a
            // paragraph mark.
            File.WriteAllText(m_drawing, "<Document type='kDrawingDocumentObject'><GeneralNote font='Arial'>Teh quick fox</GeneralNote>"
                + "<GeneralNote>Jumps ovr<Br/>the dog</GeneralNote></Document>");
            // The add-in is activated before any test, so its CheckSpell button definition is
            // already registered.
            m_addIn.Activate(new AddInSiteObject(m_application), true);
            // ProofedTexts is static, so it has to be cleared or earlier tests' texts would stay
            // in it.
            WordApplication.ProofedTexts.Clear();
        }

        public void Dispose()
        {
            m_addIn.Deactivate();
            File.Delete(m_drawing);
            // Passing false means a missing key does not throw, since one test never registers it.
            Registry.ClassesRoot.DeleteSubKeyTree("Word.Application", false);
        }

        // In the run's own registry (OwnRegistry), never the machine's; mono keeps a key's name in lower case.
        private static void RegisterTheWordProcessor()
        {
            Registry.ClassesRoot.CreateSubKey("Word.Application").Close();
            // The key appears as a lower-case folder under the run's registry folder, which shows
            // the machine's registry was not touched.
            Assert.True(Directory.Exists(Path.Combine(OwnRegistry.Folder, "ClassesRoot", "word.application")));
        }

        private DrawingDocumentObject OpenDrawing() => (DrawingDocumentObject)m_application.Documents.Open(m_drawing);

        /// <summary>
        /// The command is looked up by its internal name and executed the way a button click would.
        /// </summary>
        private void ClickCheckSpell() =>
            ((ButtonDefinitionObject)m_application.CommandManager.ControlDefinitions["GeneralTools:CheckSpell"]).Execute();

        [Fact]
        public void TheSelectedNotesGoThroughTheRegisteredWordProcessorAndStayAsTheyWere()
        {
            RegisterTheWordProcessor();
            DrawingDocumentObject drawing = OpenDrawing();
            drawing.FirstSheet.Notes.ForEach(drawing.SelectSet.Select);
            string[] before = drawing.FirstSheet.Notes.Select(n => n.FormattedText).ToArray();

            ClickCheckSpell();

            // A line break goes to the word processor as a paragraph mark.
            Assert.Equal(new[] { "Teh quick fox\r", "Jumps ovr\rthe dog\r" }, WordApplication.ProofedTexts);
            // Proofing changes nothing here, so the notes' formatted text stays exactly as it was.
            Assert.Equal(before, drawing.FirstSheet.Notes.Select(n => n.FormattedText));
            // With a selection given, the command finishes without leaving an interaction running.
            Assert.Null(((CommandManagerObject)m_application.CommandManager).ActiveInteraction);
        }

        [Fact]
        public void ASelectedObjectWithoutTextIsPassedOverAndTheNotesAreStillChecked()
        {
            RegisterTheWordProcessor();
            DrawingDocumentObject drawing = OpenDrawing();
            // The sheet is selected first and has no text; it is skipped without a message box,
            // hence the null.
            drawing.SelectSet.Select(drawing.FirstSheet);
            drawing.FirstSheet.Notes.ForEach(drawing.SelectSet.Select);

            Assert.Null(MessageBoxes.CloseFirst(ClickCheckSpell));
            Assert.Equal(new[] { "Teh quick fox\r", "Jumps ovr\rthe dog\r" }, WordApplication.ProofedTexts);
        }

        [Fact]
        public void ANoteCorrectedInTheWordProcessorIsWrittenBack()
        {
            RegisterTheWordProcessor();
            var output = new StringWriter();

            // Host.exe's session: the corrected text answers the first note's proofing, an empty line keeps the second.
            new Host.CommandLoop(m_application, new System.Collections.Generic.List<ApplicationAddInServer> { m_addIn }, output).Run(new StringReader(
                "open " + m_drawing + "\nselect notes\nrun GeneralTools:CheckSpell\nThe quick fox\n\nquit\n"));

            Assert.Contains("ran GeneralTools:CheckSpell", output.ToString());
            // The corrected first note comes back with the paragraph mark turned into a break tag;
            // the second note is unchanged.
            Assert.Equal(new[] { "The quick fox<Br/>", "Jumps ovr<Br />the dog" }, ((DrawingDocumentObject)m_application.ActiveDocument).FirstSheet.Notes.Select(n => n.FormattedText));
        }

        [Fact]
        public void WithoutASelectionTheNotePickedAfterwardsIsChecked()
        {
            RegisterTheWordProcessor();
            DrawingDocumentObject drawing = OpenDrawing();

            ClickCheckSpell();
            // Nothing was selected, so the command leaves an interaction open that waits for a
            // pick.
            InteractionEventsObject interaction = ((CommandManagerObject)m_application.CommandManager).ActiveInteraction;
            // Notes[1] is the second note; picking it ends the interaction once that note has been
            // proofed.
            interaction.SelectEvents.Select(new ObjectsEnumeratorObject(new object[] { drawing.FirstSheet.Notes[1] }), m_application.ActiveView);

            Assert.Equal(new[] { "Jumps ovr\rthe dog\r" }, WordApplication.ProofedTexts);
            Assert.Null(((CommandManagerObject)m_application.CommandManager).ActiveInteraction);
        }

        [Fact]
        public void WithoutTheWordProcessorItSaysSoAndChecksNothing()
        {
            DrawingDocumentObject drawing = OpenDrawing();
            drawing.FirstSheet.Notes.ForEach(drawing.SelectSet.Select);

            string message = MessageBoxes.CloseFirst(ClickCheckSpell);

            // The same text is shown in a message box and in the status bar, and no text is
            // proofed.
            Assert.Equal("You need to install microsoft Word first.", message);
            Assert.Equal(message, m_application.StatusBarText);
            Assert.Empty(WordApplication.ProofedTexts);
        }
    }
}
