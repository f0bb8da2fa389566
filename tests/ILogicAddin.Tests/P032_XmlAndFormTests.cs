// The add-in's XML export and import of parameters, and its forms added through the designer.
namespace ILogicAddin.Tests
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Core.UiBuilderStorage;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Inventor;
    using Xunit;

    /// <summary>
    /// xUnit tests that run the add-in's commands by name through AddinHost, answering its dialogs
    /// through WhenShown handlers and the FileChooser callback.
    /// </summary>
    public class P032_XmlAndFormTests
    {
        /// <summary>
        /// Makes a part with Width at 2 mm and Label set to "box". Only Label is a key, which lets
        /// the export test tell a keys-only export from a full one.
        /// </summary>
        private static Document NewPart(AddinHost host)
        {
            Document doc = host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            doc.Parameters.UserParameters.AddByValue("Width", 2.0, "mm");
            doc.Parameters.UserParameters.AddByValue("Label", "box", "Text").IsKey = true;
            return doc;
        }

        /// <summary>
        /// Finds the named button at any depth of the form. Single throws if the name is missing or
        /// repeated.
        /// </summary>
        private static void Click(Form form, string name) => ((Button)form.Controls.Find(name, true).Single()).PerformClick();

        [Fact]
        public void XmlExportWritesTheParametersThatItsOptionsChoose()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                doc.SaveAs(host.PathOf("a.ipt"), false);
                string proposed = null;
                // Records the proposed file name, checks that the options button can be pressed,
                // and returns the target path, which counts as the user confirming the dialog.
                host.Application.FileChooser = dialog =>
                {
                    proposed = dialog.FileName;
                    Assert.True(dialog.PressOptions());
                    return host.PathOf("key.xml");
                };
                // Runs on the options form that appears during the command: it picks keys only and
                // confirms.
                AddinHost.WhenShown<Form>(form =>
                {
                    ((RadioButton)form.Controls.Find("keyParametersRadioButton", true).Single()).Checked = true;
                    Click(form, "m_okButton");
                }, () => host.Run("iLogic.XmlExport"));
                // The proposed name comes from the saved document: a.ipt gives a-params.xml in the
                // same folder.
                Assert.Equal(host.PathOf("a-params.xml"), proposed);
                // With keys only chosen, the file holds one element, Label, because Width is not a
                // key.
                Assert.Equal(new[] { "Label" }, System.Xml.Linq.XDocument.Load(host.PathOf("key.xml")).Root.Elements().Select(e => (string)e.Attribute("name")));
            }
        }

        [Fact]
        public void XmlImportBringsTheParametersIntoAnotherPart()
        {
            using (var host = new AddinHost())
            {
                Document first = NewPart(host);
                first.Parameters["Width"].Value = 3.0;
                // The file is written directly with XmlSave and the All option, so this test does
                // not depend on the export command's dialogs.
                iLogic.XML.XmlParametersAuto.XmlSave(first, host.PathOf("all.xml"), Autodesk.iLogic.Interfaces.XmlSaveOption.All);
                Document second = host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
                // The chooser returns the saved file at once, and the import goes into second, the
                // part added last.
                host.Application.FileChooser = dialog => host.PathOf("all.xml");
                host.Run("iLogic.XmlImport");
                Assert.Equal(3.0, (double)second.Parameters["Width"].Value, 6);
                Assert.Equal("box", second.Parameters["Label"].Value);
            }
        }

        [Fact]
        public void XmlExportOfAnUnsavedPartAsksForASaveAndACancelledDialogWritesNothing()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                int asked = 0;
                // Counts how often the file dialog opens; the empty return stands for a cancelled
                // dialog.
                host.Application.FileChooser = dialog => { asked++; return ""; };
                string message = null;
                // Joins the text of every control in the shown form, so the check does not depend
                // on which control holds the message.
                AddinHost.WhenShown<Form>(form => message = string.Join(" ", Descendants(form).Select(c => c.Text)),
                    () => host.Run("iLogic.XmlExport"));
                // For an unsaved part, the command asks for a save and never opens the file
                // dialog.
                Assert.Equal(0, asked);
                Assert.Contains("save", message, System.StringComparison.OrdinalIgnoreCase);
                doc.SaveAs(host.PathOf("a.ipt"), false);
                // Once the part is saved, the dialog opens, and the cancelled answer leaves no
                // a-params.xml behind.
                host.Run("iLogic.XmlExport");
                Assert.Equal(1, asked);
                Assert.False(System.IO.File.Exists(host.PathOf("a-params.xml")));
            }
        }

        /// <summary>AddForm's dialog, then the designer with the parameter Width added; OK saves the form.</summary>
        private static void AddForm(AddinHost host)
        {
            // Handles both dialogs the command shows: the first only gets OK, while the designer,
            // ModelUiEditorDialog, first has Width added from its source tree.
            AddinHost.WhenShown<Autodesk.iLogic.CommonUI.UI.CommonModalDialog>(form =>
            {
                if (form.Name == "ModelUiEditorDialog")
                {
                    var sources = (TreeView)form.Controls.Find("sourceTree", true).Single();
                    // Searches every level of the tree, and First takes the first match in
                    // depth-first order.
                    sources.SelectedNode = sources.Nodes.Cast<TreeNode>().SelectMany(Descendants).First(n => n.Text == "Width");
                    Click(form, "addButton");
                }
                Click(form, "m_okButton");
            }, () => host.Run("iLogic.AddForm"));
        }

        /// <summary>
        /// Yields the node itself, then its whole subtree, depth-first in pre-order.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> Descendants(TreeNode node) =>
            new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Descendants));

        [Fact]
        public void AddFormSavesTheDesignedFormAndItsLauncherButton()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                AddForm(host);
                var storage = new UiAttributeStorage(doc);
                // The new form gets the name Form 1 and is the part's only form.
                Assert.Equal(new[] { "Form 1" }, storage.FormNames);
                Assert.Equal("Width", storage.LoadFormSpecification("Form 1").Items.Single().Name);
                // The launcher specification holds one item, named after the new form.
                Assert.Equal("Form 1", storage.LoadFormSpecification(FormSpecification.LauncherUiName).Items.Single().Name);
            }
        }

        [Fact]
        public void AddFormWithAnEmptyNameStaysOpenAndMakesNoForm()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                // Starts as true, so the assertion fails if the handler never runs.
                bool closedByOk = true;
                AddinHost.WhenShown<Autodesk.iLogic.CommonUI.UI.CommonModalDialog>(form =>
                {
                    bool closed = false;
                    // Subscribed before OK is clicked, so a close caused by the click is seen
                    // right after it.
                    form.FormClosed += (s, e) => closed = true;
                    // The dialog's only text box holds the form's name, and OK is pressed with
                    // that name empty.
                    Descendants(form).OfType<System.Windows.Forms.TextBox>().Single().Text = "";
                    Click(form, "m_okButton");
                    closedByOk = closed;
                }, () => host.Run("iLogic.AddForm"));
                Assert.False(closedByOk);
                Assert.Empty(new UiAttributeStorage(doc).FormNames);
            }
        }

        [Fact]
        public void FormShownByARuleShowsTheLengthInItsUnitsAndStoresATypedOneSo()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                AddForm(host);
                // The rule shows the form modally, so RunRule returns only after the handler
                // clicks Done.
                host.Server.ExternalApi.AddRuleWithoutRunning(doc, "Show", "iLogicForm.Show(\"Form 1\", Autodesk.iLogic.Interfaces.FormMode.kModalDialog)");
                string shown = null;
                AddinHost.WhenShown<Autodesk.iLogic.UiBuilder.DynamicForm>(form =>
                {
                    // The text box is named after its parameter.
                    var width = (System.Windows.Forms.TextBox)form.Controls.Find("Width", true).Single();
                    shown = width.Text;
                    width.Text = "45 mm";
                    // Sends Enter by calling the protected Control.OnKeyDown through reflection,
                    // which commits the typed text as a keystroke would.
                    typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(width, new object[] { new KeyEventArgs(Keys.Enter) });
                    Click(form, "DoneButton");
                }, () => host.Server.ExternalApi.RunRule(doc, "Show"));
                // AddByValue took 2.0 in the internal unit, which shows as 20 mm; the typed 45 mm
                // is likewise stored as 4.5.
                Assert.Equal("20 mm", shown);
                Assert.Equal(4.5, (double)doc.Parameters["Width"].Value, 6);
            }
        }

        /// <summary>
        /// Yields every control below the given one, depth-first, leaving out the control itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }
}
