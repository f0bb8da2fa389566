/*
 * Drives the add-in's rule commands as a user would, through AddinHost. Each test adds rules to a
 * new part, then runs commands, answers dialogs or works the rule browser's tree. It checks the
 * rule list and the lines the rules appended to one shared output file. Dialogs are handled with
 * AddinHost.WhenShown and controls are found by name; protected WinForms members are called by
 * reflection.
 */
namespace ILogicAddin.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Interfaces;
    using Inventor;
    using Xunit;

    /// <summary>The add-in's rule commands, its rule browser, and rules run by the document's events, as the user reaches them.</summary>
    public class P032_RuleTests
    {
        /// <summary>
        /// One file for every test; NewPart deletes it, and the assembly runs tests one at a time,
        /// so each test reads only its own lines.
        /// </summary>
        private static readonly string Out = Path.Combine(Path.GetTempPath(), "iLogicAddinTests", "out.txt");

        /// <summary>A rule that appends its word to the output file.</summary>
        private static string Writes(string word) => "System.IO.File.AppendAllText(\"" + Out + "\", \"" + word + "\" & vbLf)";

        /// <summary>
        /// A missing file reads as no lines, so "no rule ran" is Assert.Empty.
        /// </summary>
        private static string[] Written() => System.IO.File.Exists(Out) ? System.IO.File.ReadAllLines(Out) : new string[0];

        /// <summary>
        /// Each rule is "Name|code", split at the first bar; rules are added without running, so
        /// nothing is written until a command runs them.
        /// </summary>
        private static Document NewPart(AddinHost host, params string[] rules)
        {
            System.IO.File.Delete(Out);
            Document doc = host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            foreach (string rule in rules)
            {
                int bar = rule.IndexOf('|');
                host.Server.ExternalApi.AddRuleWithoutRunning(doc, rule.Substring(0, bar), rule.Substring(bar + 1));
            }
            return doc;
        }

        private static List<string> Rules(AddinHost host, Document doc) =>
            host.Server.ExternalApi.get_Rules(doc).Cast<iLogicRule>().Select(r => r.Name).ToList();

        /// <summary>
        /// Depth first: a matching child is returned, otherwise the first match among its
        /// descendants; null when nothing matches.
        /// </summary>
        private static Control Find(Control parent, Func<Control, bool> match) =>
            parent.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

        /// <summary>
        /// The first button whose text contains the given text is clicked; with no such button the
        /// cast yields null and the call throws, failing the test.
        /// </summary>
        private static void Press(Form form, string text) => ((Button)Find(form, c => c is Button && c.Text.Contains(text))).PerformClick();

        [Fact]
        public void AddRuleMakesTheNamedRuleWhoseEditorCannotOpenAndSaveAndOpenKeepIt()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                // Only the name dialog has TextGroupName; the editor's failure dialog is left for
                // WhenShown to close.
                List<string> titles = AddinHost.WhenShown<Form>(f =>
                {
                    Control name = Find(f, c => c.Name == "TextGroupName");
                    if (name != null)
                    {
                        name.Text = "MyRule";
                        // The choice of the last rule added is kept: a text rule is chosen.
                        ((DevExpress.XtraEditors.RadioGroup)Find(f, c => c.Name == "radioGroupRuleType")).SelectedIndex = 0;
                        ((Button)f.AcceptButton).PerformClick();
                    }
                }, () => host.Run("iLogic.AddRule"));
                // The name dialog, then the failure of the rule editor (WPF), shown under its title.
                Assert.Equal(new[] { "Rule Name", "Edit Rule" }, titles);
                // The rule exists even though its editor could not open.
                Assert.Equal(new[] { "MyRule" }, Rules(host, doc));
                string file = host.PathOf("added.ipt");
                // Saving, closing and reopening shows the rule is stored in the file.
                doc.SaveAs(file, false);
                doc.Close(true);
                Assert.Equal(new[] { "MyRule" }, Rules(host, host.Application.Documents.Open(file)));
            }
        }

        [Fact]
        public void AddRuleOfCodeblocksMakesABlocksRuleAndOpensTheBlockEditorWhoseFrameCannotBeMadeHere()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host);
                // told keeps the text of the first non-name dialog only.
                string told = null;
                List<string> titles = AddinHost.WhenShown<Form>(f =>
                {
                    var type = (DevExpress.XtraEditors.RadioGroup)Find(f, c => c.Name == "radioGroupRuleType");
                    if (type != null)
                    {
                        Assert.True(type.Visible);
                        Find(f, c => c.Name == "TextGroupName").Text = "Blocks";
                        type.SelectedIndex = 1;
                        ((Button)f.AcceptButton).PerformClick();
                    }
                    else
                        told = told ?? Find(f, c => c.Name == "RichTextMoreInfo").Text;
                }, () => host.Run("iLogic.AddRule"));
                // The block editor (043) makes its panel's frame with WPF, which mono lacks: the add-in shows that failure, then
                // the failure of loading the rule into the page that has no browser.
                Assert.Equal(new[] { "Rule Name", "iLogic", "Add iLogic Rule" }, titles);
                // The message names the missing assembly and the method that failed to build the
                // block editor.
                Assert.Contains("PresentationCore", told);
                Assert.Contains("CodeblocksWebView.CreateCodeblocksWebView", told);
                // The rule is still made as a blocks rule.
                Assert.True(host.Server.ExternalApi.GetRule(doc, "Blocks").IsCodeblocks);
            }
        }

        [Fact]
        public void AddRuleCancelledByAClickWithAUsedNameClosesAndMakesNoRule()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "First|" + Writes("first"));
                // Counts how many times the name dialog is shown.
                int shown = 0;
                List<string> titles = AddinHost.WhenShown<Form>(f =>
                {
                    var name = (DevExpress.XtraEditors.TextEdit)Find(f, c => c.Name == "TextGroupName");
                    // The name box has focus first, so the mouse-down on Cancel is what moves the
                    // focus away from it.
                    name.MaskBox.Focus();
                    // A name in use; if the click left the dialog open, a free name lets it close.
                    name.Text = shown++ == 0 ? "First" : "Free";
                    // The mouse on Cancel: its button down takes the focus from the name box, its button up clicks.
                    var cancel = (Control)f.CancelButton;
                    // Each message goes straight to the button's protected WndProc: wParam 1 for
                    // the first and 0 for the second, and lParam 5 << 16 | 5 packs the point (5,
                    // 5) with y in the high word and x in the low.
                    foreach (int message in new[] { 0x201, 0x202 })
                        typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(cancel, new object[] { Message.Create(cancel.Handle, message, new IntPtr(message == 0x201 ? 1 : 0), new IntPtr(5 << 16 | 5)) });
                }, () => host.Run("iLogic.AddRule"));
                // A single title means the first click closed the dialog despite the used name, so
                // the "Free" branch never ran.
                Assert.Equal(new[] { "Rule Name" }, titles);
                Assert.Equal(new[] { "First" }, Rules(host, doc));
            }
        }

        [Fact]
        public void RuleBrowserRunsSuppressesAndDeletesARule()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "First|" + Writes("first"));
                host.Run("iLogic.RuleBrowser");
                var tree = (DevExpress.XtraTreeList.TreeList)System.Windows.Forms.Application.OpenForms.Cast<Form>()
                    .Select(f => Find(f, c => c.Name == "TreeViewInternal")).Last(c => c != null);
                // The tree's first node is the document and its first child is the rule.
                Assert.Equal("First", tree.Nodes[0].Nodes[0].GetDisplayText(0));

                // The user right-clicks the rule and picks an item of the browser's context menu.
                void Pick(string item)
                {
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    // As a right-click on the tree does: the menu's source control is the tree, then it opens.
                    typeof(ContextMenuStrip).GetMethod("SetSourceControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tree.ContextMenuStrip, new object[] { tree });
                    tree.ContextMenuStrip.Show(tree, new System.Drawing.Point(5, 5));
                    ToolStripItem picked = tree.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item);
                    tree.ContextMenuStrip.Close();
                    picked.PerformClick();
                }

                Pick("Run Rule");
                // Run Rule appends one line.
                Assert.Equal(new[] { "first" }, Written());
                Pick("Suppress Rule");
                Assert.False(host.Server.ExternalApi.GetRule(doc, "First").IsActive);
                // A suppressed rule does not run, so the file still has one line.
                Pick("Run Rule");
                Assert.Equal(new[] { "first" }, Written());
                // Delete asks first: Cancel keeps the rule and OK removes it.
                AddinHost.WhenShown<Form>(f => Press(f, "Cancel"), () => Pick("Delete"));
                Assert.Equal(new[] { "First" }, Rules(host, doc));
                AddinHost.WhenShown<Form>(f => Press(f, "OK"), () => Pick("Delete"));
                Assert.Empty(Rules(host, doc));
            }
        }

        [Fact]
        public void RuleBrowserDeletesEverySelectedRuleWhenTheDocumentIsSelectedToo()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "First|" + Writes("first"), "Second|" + Writes("second"));
                host.Run("iLogic.RuleBrowser");
                var tree = (DevExpress.XtraTreeList.TreeList)System.Windows.Forms.Application.OpenForms.Cast<Form>()
                    .Select(f => Find(f, c => c.Name == "TreeViewInternal")).Last(c => c != null);
                // The user clicks the document's node, then adds both rules to the selection (Ctrl+click) and presses Delete.
                tree.FocusedNode = tree.Nodes[0].Nodes[1];
                // The selection ends as the document node plus both rules, with focus on the
                // second rule.
                tree.Selection.Clear();
                foreach (var node in new[] { tree.Nodes[0], tree.Nodes[0].Nodes[0], tree.Nodes[0].Nodes[1] })
                    tree.Selection.Add(node);
                // OnKeyDown is protected, so the Delete key reaches the tree by reflection; its
                // confirmation is answered OK.
                AddinHost.WhenShown<Form>(f => Press(f, "OK"), () => typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(tree, new object[] { new KeyEventArgs(Keys.Delete) }));
                // Both rules go even though the document node is selected as well.
                Assert.Empty(Rules(host, doc));
            }
        }

        [Fact]
        public void RuleFindsAnAddInByItsIdAsTheApiNamesTheIndexedProperty()
        {
            using (var host = new AddinHost())
            {
                // The add-in wrapping this server is added to the application's add-in list.
                var listed = new ApplicationAddInObject(host.Server);
                ((ApplicationAddInsObject)host.Application.ApplicationAddIns).Items.Add(listed);
                // The id is given in lowercase, so ItemById must find it whatever the case; the
                // rule writes the ClassIdString it gets back.
                Document doc = NewPart(host, "Find|System.IO.File.AppendAllText(\"" + Out + "\", ThisApplication.ApplicationAddIns.ItemById(\""
                    + listed.ClassIdString.ToLowerInvariant() + "\").ClassIdString & vbLf)");
                List<string> told = AddinHost.WhenShown<Form>(f => { }, () => host.Server.ExternalApi.RunRule(doc, "Find"));
                // No dialog means the rule ran without an error.
                Assert.Empty(told);
                // The written id is the listed one with its own casing.
                Assert.Equal(new[] { listed.ClassIdString }, Written());
            }
        }

        [Fact]
        public void TriggerRunsTheRulesThatUseItsParameter()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "Uses|Dim n As Double = iTrigger0\n" + Writes("uses"), "Other|" + Writes("other"));
                host.Run("iLogic.Trigger");
                // No rule has run yet, so none is known to use iTrigger0 and Trigger runs nothing.
                Assert.Empty(Written());
                // A rule's parameters are known once it has run (regenerate runs every rule).
                host.Run("iLogic.RegenAllRules");
                Assert.Equal(new[] { "uses", "other" }, Written());
                host.Run("iLogic.Trigger");
                // Only the rule that reads iTrigger0 runs again.
                Assert.Equal(new[] { "uses", "other", "uses" }, Written());
                // After the two Trigger commands the parameter holds 2.
                Assert.Equal(2.0, (double)((PartDocument)doc).ComponentDefinition.Parameters["iTrigger0"].Value);
            }
        }

        [Fact]
        public void FreeILogicMemoryUnloadsRuleCodeAndSharedVariables()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "Share|SharedVariable(\"x\") = 1");
                host.Run("iLogic.RegenAllRules");
                Autodesk.iLogic.Core.iLogicCentral central = Autodesk.iLogic.Core.iLogicCentral.Instance;
                // Running the rule set the shared variable; freeing iLogic memory must remove it.
                Assert.True(central.SharedVariables.Exists("x"));
                host.Run("iLogic.FreeILogicMemory");
                Assert.False(central.SharedVariables.Exists("x"));
            }
        }

        [Fact]
        public void DeleteAllRulesAsksFirst()
        {
            using (var host = new AddinHost())
            {
                Document doc = NewPart(host, "A|" + Writes("a"), "B|" + Writes("b"));
                // Cancel keeps both rules, and exactly one dialog was shown.
                List<string> asked = AddinHost.WhenShown<Form>(f => Press(f, "Cancel"), () => host.Run("iLogic.DeleteAllRules"));
                Assert.Single(asked);
                Assert.Equal(new[] { "A", "B" }, Rules(host, doc));
                AddinHost.WhenShown<Form>(f => Press(f, "OK"), () => host.Run("iLogic.DeleteAllRules"));
                Assert.Empty(Rules(host, doc));
                // Deleting the rules ran none of them.
                Assert.Empty(Written());
            }
        }

        [Fact]
        public void SaveRunsTheDocumentsSaveTriggeredRulesAndRefusesAnUnsafeOne()
        {
            using (var host = new AddinHost())
            {
                // Unsafe differs from the other two only by its extra File.Delete line.
                Document doc = NewPart(host, "Before|" + Writes("before"), "After|" + Writes("after"), "Unsafe|" + Writes("unsafe") + "\nSystem.IO.File.Delete(\"" + Out + ".none\")");
                EventTriggers triggers = host.Server.ExternalApi.EventTriggers;
                RulesOnAllTriggers onDoc = triggers.get_DocumentTriggeredRules(doc);
                // Before and Unsafe run before the save, After runs after it.
                onDoc[TriggerEvent.BeforeDocumentSave].Add(triggers.CreateTriggeredRule("Before", false));
                onDoc[TriggerEvent.BeforeDocumentSave].Add(triggers.CreateTriggeredRule("Unsafe", false));
                onDoc[TriggerEvent.AfterDocumentSave].Add(triggers.CreateTriggeredRule("After", false));
                // The security mode here is high: an unsafe rule is refused (its dialog only tells so).
                List<string> told = AddinHost.WhenShown<Form>(f => Press(f, "OK"), () => doc.SaveAs(host.PathOf("saved.ipt"), false));
                // The only dialog is the security alert.
                Assert.Equal(new[] { "Security Alert" }, told);
                // Unsafe wrote nothing, not even its first line, while Before and After each wrote
                // theirs.
                Assert.Equal(new[] { "before", "after" }, Written());
            }
        }
    }
}
