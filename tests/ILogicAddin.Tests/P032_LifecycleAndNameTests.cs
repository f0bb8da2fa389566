namespace ILogicAddin.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Inventor;
    using Xunit;

    public class P032_LifecycleAndNameTests
    {
        private const string Block = "<Document type=\"kPartDocumentObject\"><SurfaceBody name=\"Solid1\" faces=\"6\" edges=\"12\" /></Document>";

        [Fact]
        public void QuitWritesTheSettings()
        {
            using (var host = new AddinHost())
            {
                // The settings file is deleted first, so the check only passes if deactivation
                // writes it again. Dispose then skips a second deactivation.
                string settings = Path.Combine(Bluegrams.Application.PortableSettingsProviderBase.SettingsDirectory, "user.config");
                System.IO.File.Delete(settings);
                host.Deactivate();
                Assert.Contains("name=\"ShowRuleBrowser\"", System.IO.File.ReadAllText(settings));
            }
        }

        [Fact]
        public void AssignNameNamesTheSelectedFaceAndSaveKeepsIt()
        {
            using (var host = new AddinHost())
            {
                string file = host.PathOf("block.ipt");
                System.IO.File.WriteAllText(file, Block);
                var part = (PartDocument)host.Application.Documents.Open(file);
                // The second face is selected before the command runs; AssignName works on the
                // current selection.
                host.Application.Pick(Faces(part)[1]);
                // The look checks the proposed name for the selected face, replaces it and presses
                // OK, which closes the dialog, so WhenShown has nothing left to close.
                AddinHost.WhenShown<Form>(dialog =>
                {
                    Assert.Equal("Face1", dialog.Controls.Find("TextEntityName", true)[0].Text);
                    dialog.Controls.Find("TextEntityName", true)[0].Text = "TopFace";
                    dialog.AcceptButton.PerformClick();
                }, () => host.Run("iLogic.AssignName"));
                // The part is saved under a new name, closed and reopened from that file. The name
                // lookup must then find the face at the same index, so the name was stored in the
                // file.
                string saved = host.PathOf("named.ipt");
                part.SaveAs(saved, false);
                part.Close(true);
                var reopened = (PartDocument)host.Application.Documents.Open(saved);
                Assert.Same(Faces(reopened)[1], new iLogic.EntityNameStorage.EntityNameListAttributeSet(reopened).GetEntity("TopFace"));
            }
        }

        [Fact]
        public void MarkingMenuOverTwoUnnamedFacesOffersAssignName()
        {
            using (var host = new AddinHost())
            {
                string file = host.PathOf("block.ipt");
                System.IO.File.WriteAllText(file, Block);
                // Saving and reopening gives an open document that holds a rule.
                var part = (PartDocument)host.Application.Documents.Open(file);
                // The add-in hears the user's input while an open document holds rules.
                host.Api.AddRuleWithoutRunning(part, "Rule", "Dim x = 1");
                part.Save();
                part.Close(true);
                part = (PartDocument)host.Application.Documents.Open(file);
                // The marking menu is built over the first two faces, neither of which has a name.
                CommandControls menu = ((CommandManagerObject)host.Application.CommandManager).UserInputEvents.LinearMarkingMenu(new ObjectsEnumeratorObject(Faces(part).Take(2)));
                Assert.Contains("iLogic.AssignName", menu.Cast<CommandControl>().Select(c => c.InternalName));
            }
        }

        [Fact]
        public void ShowLabelsAndHideLabelsDrawTheNamesInTheClientGraphics()
        {
            using (var host = new AddinHost())
            {
                string file = host.PathOf("named.ipt");
                // Face index 3 gets an iLogicEntityNameSet attribute set holding "Side", which is
                // how an assigned name is stored on a face.
                System.IO.File.WriteAllText(file, Block.Replace(" />", "><Face index=\"3\"><AttributeSet name=\"iLogicEntityNameSet\">"
                    + "<Attribute name=\"iLogicEntityName\" type=\"kStringType\">Side</Attribute></AttributeSet></Face></SurfaceBody>"));
                var part = (PartDocument)host.Application.Documents.Open(file);
                host.Run("iLogic.ShowLabels");
                // ShowLabels adds a client graphics whose nodes carry the face names; HideLabels
                // removes the whole collection entry, not just its nodes.
                var labels = (ClientGraphicsObject)part.ComponentDefinition.ClientGraphicsCollection[1];
                Assert.Equal(new[] { "Side" }, labels.Nodes.Select(n => n.DisplayName));
                host.Run("iLogic.HideLabels");
                Assert.Equal(0, part.ComponentDefinition.ClientGraphicsCollection.Count);
            }
        }

        [Fact]
        public void ICopyRunsOnlyWithNoDocumentOpen()
        {
            using (var host = new AddinHost())
            {
                // With none open it goes on to the Design Copy window, whose WPF project selector (an ElementHost) mono
                // can't load; the rules on events are on again afterwards.
                string message = null;
                AddinHost.WhenShown<Form>(box => message = "shown", () => host.Run("iLogic.iCopy"));
                Assert.Null(message);
                Assert.True(Autodesk.iLogic.Core.iLogicCentral.Instance.CommonSettings.RulesOnEventsEnabled);
                host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
                // With one part open, iCopy shows a box instead; its texts are joined with spaces
                // so the message can be searched.
                AddinHost.WhenShown<Form>(box => message = string.Join(" ", AddinHost.Texts(box)), () => host.Run("iLogic.iCopy"));
                Assert.Contains("Close all documents", message);
            }
        }

        [Fact]
        public void AboutShowsTheAddinsVersion()
        {
            using (var host = new AddinHost())
            {
                string[] texts = null;
                AddinHost.WhenShown<Form>(about => texts = AddinHost.Texts(about), () => host.Run("iLogic.About"));
                // Both the add-in assembly's version and its file location must appear among the
                // About dialog's texts.
                Assert.Contains(typeof(iLogic.StandardAddInServer).Assembly.GetName().Version.ToString(), texts);
                Assert.Contains(typeof(iLogic.StandardAddInServer).Assembly.Location, texts);
            }
        }

        [Fact]
        public void ConfigurationOkWritesTheOptionsToTheHost()
        {
            using (var host = new AddinHost())
            {
                // A second rule folder holding one rule is made; the third row added below points
                // to a folder that does not exist.
                string more = Directory.CreateDirectory(host.PathOf("More")).FullName;
                System.IO.File.WriteAllText(Path.Combine(more, "Other.iLogicVb"), "Dim x = 1");
                AddinHost.WhenShown<Form>(dialog =>
                {
                    var folders = (ListView)dialog.Controls.Find("ListView1", true)[0];
                    // The first row shows the rule folder that AddinHost set in the host's
                    // options.
                    Assert.Equal(host.RuleFolder, folders.Items[0].SubItems[1].Text);
                    folders.Items.Add(new ListViewItem(new[] { "2", more }));
                    folders.Items.Add(new ListViewItem(new[] { "3", host.PathOf("Missing") }));
                    ((ListBox)dialog.Controls.Find("ListBoxDefaultExtension", true)[0]).SelectedItem = ".txt";
                    dialog.AcceptButton.PerformClick();
                }, () => host.Run("iLogic.Configuration"));
                // After OK, the host's options hold the two existing folders in row order, and the
                // row for the missing folder is left out.
                Assert.Equal(new[] { host.RuleFolder, more }, host.Application.iLogicOptions.ExternalRuleDirectories);
                Assert.Equal(".txt", host.Application.iLogicOptions.ExternalRuleDefaultExtension);
            }
        }

        [Fact]
        public void DrawingGenerateCodeOpensItsCodeWindowAndAsksForTheEntities_AndTakesHelpOnItsWindowAlone()
        {
            using (var host = new AddinHost())
            {
                // The command needs an open drawing; it opens its code window and sets a status
                // bar text.
                host.Application.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject);
                host.Run("iLogic.DrawingGenerateCode");
                Assert.Contains(System.Windows.Forms.Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "CodeClipboardDialog");
                Assert.NotEqual("", host.Application.StatusBarText);

                var windows = (DockableWindowsObject)host.Application.UserInterfaceManager.DockableWindows;
                var events = (DockableWindowsEventsObject)windows.Events;
                // Help on the add-in's CapturedCode window is handled and shows a topic ending in
                // the named page. Help on a window the test adds itself is not handled.
                Assert.Equal(HandlingCodeEnum.kEventHandled, events.Help(windows.Cast<DockableWindow>().Single(w => w.InternalName == "iLogic.CapturedCode")));
                Assert.EndsWith("::ILOGIC_CAPTURE_DRAWING_STATE.htm", ((HelpManagerObject)host.Application.HelpManager).ShownTopics.Last());
                Assert.Equal(HandlingCodeEnum.kEventNotHandled, events.Help(windows.Add("p032-other", "P032Other", "Other")));
            }
        }

        /// <summary>
        /// Faces of every body, flattened in body and face order, so an index picks the same face
        /// in a part and its reopened copy.
        /// </summary>
        private static Face[] Faces(PartDocument part) =>
            part.ComponentDefinition.SurfaceBodies.Cast<SurfaceBody>().SelectMany(b => b.Faces.Cast<Face>()).ToArray();
    }
}
