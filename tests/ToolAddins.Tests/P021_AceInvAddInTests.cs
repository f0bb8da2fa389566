/*
 * Drives the insert-component add-in through a fresh application object with no database engine,
 * and once through the host executable with the engine's provider registered. The constructor
 * writes a one-body part file to a unique temporary path and activates the add-in. Dispose
 * deactivates it and deletes the file. xUnit builds a new instance for each test, so each test
 * gets its own part and add-in. Tests reach the insert command's private field by reflection and
 * compare what MessageBoxes.CloseFirst returns with the expected message text.
 */
namespace ToolAddins.Tests
{
    using System;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using System.Reflection;
    using Autodesk.Electrical.AceInvAddIn;
    using Autodesk.Electrical.SharedControl;
    using Inventor;
    using Xunit;

    public class P021_AceInvAddInTests : IDisposable
    {
        private const string EngineMissing = "The Microsoft Access database engine is not installed. Install it to use the catalog browser.";
        /// <summary>
        /// The GUID gives each test instance its own part file, which Dispose deletes.
        /// </summary>
        private readonly string m_part = Path.Combine(Path.GetTempPath(), "P021-" + Guid.NewGuid().ToString("N") + ".ipt");
        private readonly ApplicationObject m_application = new ApplicationObject();
        private readonly StandardAddInServer m_addIn = new StandardAddInServer();

        public P021_AceInvAddInTests()
        {
            // The markup holds one part document with a single body named Solid1; the placement
            // test checks that this name reaches both the preview and the placed occurrence.
            File.WriteAllText(m_part, "<Document type='kPartDocumentObject'><SurfaceBody name='Solid1'/></Document>");
            // Tests look up the command definition and the private command field only after this
            // call.
            m_addIn.Activate(new AddInSiteObject(m_application), true);
        }

        public void Dispose()
        {
            m_addIn.Deactivate();
            File.Delete(m_part);
        }

        private CommandManagerObject Commands => (CommandManagerObject)m_application.CommandManager;

        /// <summary>The add-in's insert command (internal): Execute(file, row) as the catalog grid calls it.</summary>
        private void Execute(string file, RowInfo row)
        {
            // The field name is matched exactly; if no such field exists, GetField returns null
            // and GetValue on it throws.
            object command = typeof(StandardAddInServer).GetField("m_insertComponentCmd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_addIn);
            command.GetType().GetMethod("Execute").Invoke(command, new object[] { file, row });
        }

        [Fact]
        public void ItsButtonSaysThatTheDatabaseEngineIsMissing()
        {
            var button = (ButtonDefinitionObject)Commands.ControlDefinitions["InsertComponentCmd"];

            Assert.Equal("Catalog Browser", button.DisplayName);
            // Running the button shows the engine message, and the null interaction check after it
            // proves that no placement was started.
            Assert.Equal(EngineMissing, MessageBoxes.CloseFirst(button.Execute));
            Assert.Null(Commands.ActiveInteraction);
        }

        [Fact]
        public void InAnAssemblyThePartIsPreviewedAndPlacedWhereTheUserClicks()
        {
            var assembly = (AssemblyDocument)m_application.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject);

            Execute(m_part, new RowInfo { CatalogNum = "800T-A1" });
            InteractionEventsObject interaction = Commands.ActiveInteraction;
            GraphicsNodeObject node = Assert.Single(interaction.InteractionGraphics.Preview.Nodes);
            Assert.Equal("Solid1", Assert.Single(node.Bodies).Name);
            Assert.Equal(CursorTypeEnum.kCursorBuiltInCrosshair, interaction.Cursor);
            interaction.MouseEvents.Move(new PointObject(1, 2, 0), m_application.ActiveView);
            // Cell (2, 4) of the 4x4 transformation is the Y translation, so moving the mouse to
            // (1, 2, 0) moves the preview node's Y to 2.
            Assert.Equal(2, node.Transformation.get_Cell(2, 4));

            interaction.MouseEvents.Click(MouseButtonEnum.kLeftMouseButton, ShiftStateEnum.kShiftStateNone, new PointObject(10, 5, 0), m_application.ActiveView);

            ComponentOccurrence occurrence = Assert.Single(assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>());
            // Rows 1 to 3 of column 4 are the X, Y and Z translation, so the occurrence sits at
            // the clicked point (10, 5, 0), not at the last move point.
            Assert.Equal(new[] { 10.0, 5.0, 0.0 }, new[] { 1, 2, 3 }.Select(row => occurrence.Transformation.get_Cell(row, 4)));
            Assert.Equal("Solid1", occurrence.SurfaceBodies.Cast<SurfaceBody>().Single().Name);
            // The change definition is looked up under the add-in's class ID, so placing a part
            // registers it with the change manager.
            Assert.NotNull(m_application.ChangeManager[StandardAddInServer.CLSIDString]["Autodesk:CustomCommand:InsertCompChgDef"]);
            Assert.Null(interaction.InteractionGraphics.Preview);
            Assert.Null(Commands.ActiveInteraction);
            Assert.Same(assembly, m_application.ActiveDocument);
        }

        [Fact]
        public void OutsideAnAssemblyNothingIsPlaced()
        {
            m_application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);

            // A default RowInfo is enough here: in a part document the command shows this message
            // and starts no interaction.
            Assert.Equal("Catalog parts can be placed only in an assembly.", MessageBoxes.CloseFirst(() => Execute(m_part, new RowInfo())));
            Assert.Null(Commands.ActiveInteraction);
        }

        [Fact]
        public void TheCatalogQueriesRefuseWithoutTheDatabaseEngine()
        {
            CatalogBrowser browser = CatalogBrowser.Instance;
            Exception refused = null;
            var lookup = new CatLkupData();

            // This query both shows the message and throws, so the exception is recorded inside
            // the dialog's action and checked afterwards.
            Assert.Equal(EngineMissing, MessageBoxes.CloseFirst(() => refused = Record.Exception(() => browser.GetCategoryNamesAndDescriptions())));
            Assert.IsType<FileNotFoundException>(refused);
            // The other two queries show the same message but return null or false instead of
            // throwing.
            Assert.Equal(EngineMissing, MessageBoxes.CloseFirst(() => Assert.Null(browser.GetTerminalAdditionalInformation(lookup))));
            Assert.Equal(EngineMissing, MessageBoxes.CloseFirst(() => Assert.False(browser.ShowLookupDlg(ref lookup))));
            bool valid = true;
            // IsDatabaseExist returns false and also clears its ref flag, which was set to true
            // beforehand so the change is visible.
            Assert.False(browser.IsDatabaseExist(ref valid));
            Assert.False(valid);
        }

        [Fact]
        public void WithTheEngineRegisteredHostExeActivatesItsCatalogAndMakesAnAssembly()
        {
            // The provider registered in a registry root of the test's own, as on a machine that has the engine.
            string registry = Path.Combine(Path.GetTempPath(), "P021-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(registry, "ClassesRoot", "microsoft.ace.oledb.16.0"));
            // Host.exe is found three directories above the test assembly's folder, under bin;
            // CodeBase is a file URI, so it goes through Uri to get a local path.
            string host = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(P021_AceInvAddInTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "bin", "Host.exe"));
            var start = new System.Diagnostics.ProcessStartInfo(host) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            // Mono keeps registry keys as directories under the root this variable names, so the
            // provider key exists for the child process only.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            string output;
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // Closing input after the two commands lets the host reach end of input; output is
                // read to the end before waiting so a full pipe cannot stall the host.
                process.StandardInput.Write("new assembly\nquit\n");
                process.StandardInput.Close();
                output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
            }
            // The registry root is removed before the output checks, so a failed check does not
            // leave it behind.
            Directory.Delete(registry, true);

            Assert.Contains("activated Autodesk.Electrical.AceInvAddIn.StandardAddInServer", output);
            Assert.Contains("new Assembly1", output);
            // Any error: in the output fails the test even when both expected lines appear.
            Assert.DoesNotContain("error:", output);
        }
    }
}
