/*
 * Tests iLogic forms stored in a part: shown as a rule's iLogicForm.Show does, opened from the
 * rule browser's launcher, edited in the designer, with rule buttons, stacked modal forms and
 * OK/Cancel behaviour. SamplePart builds a part with its form, and Store saves the forms along
 * with a launcher that has a button for each one. Show runs a handler on the form once it is up
 * and returns the form's result. The xUnit collection keeps these tests from running in parallel
 * with one another, which matters because DynamicForm.ModalFormStack is shared through a static.
 */
namespace ILogicForms.Tests
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Core.UiBuilderStorage;
    using Autodesk.iLogic.Interfaces;
    using Autodesk.iLogic.UiBuilder;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using ILogicAddin.Tests;
    using Inventor;
    using TextBox = System.Windows.Forms.TextBox;
    using Xunit;

    /// <summary>
    /// iLogic's forms as the add-in (032) shows them over a part of the host stand-in: forms stored in the part,
    /// shown by the add-in's form object (as a rule's iLogicForm.Show does) or from the launcher of its rule browser,
    /// edited in the designer from the launcher; the forms' rule buttons run the part's rules.
    /// </summary>
    [Collection("forms")]
    public class UiBuilderTests
    {
        /// <summary>
        /// A part with a length, a material from a list, a flag and a counter, its rule "Count" that counts, and its form
        /// "Sample": a group with the length and the material, a tab group whose second tab holds the flag and the part's
        /// title, and a button that runs the rule.
        /// </summary>
        internal static Document SamplePart(AddinHost host, Action<FormSpecification> change = null)
        {
            // Length is 2.0 in the internal unit, and the form shows it as 20 mm.
            Document doc = host.NewPart(("Length", 2.0, "mm"), ("Count", 0.0, "ul"));
            doc.Parameters.UserParameters.AddByValue("Material", "Steel", "Text");
            doc.Parameters.UserParameters.AddByValue("Hollow", false, "Boolean");
            // This list supplies the combo box's choices, and Brass is at index 2.
            host.Api.set_ParamMultiValues(doc, "Material", new[] { "Steel", "Aluminum", "Brass" });
            host.Api.AddRuleWithoutRunning(doc, "Count", "Count = Count + 1");

            var group = new ControlGroupSpec { Name = "Size" };
            group.Items.Add(new NumericParameterControlSpec { Name = "Length", ParameterName = "Length" });
            group.Items.Add(new MultiValueTextParameterControlSpec { Name = "Material", ParameterName = "Material" });
            var tabs = new ControlTabGroupSpec { Name = "Tabs" };
            var first = new ControlGroupSpec { Name = "Options" };
            first.Items.Add(new BooleanParameterControlSpec { Name = "Hollow", ParameterName = "Hollow" });
            var second = new ControlGroupSpec { Name = "Document" };
            // Title reads a document property from the Summary set rather than a parameter, and it
            // shows the part's display name.
            second.Items.Add(new TextPropertyControlSpec { Name = "Title", PropertySetName = "Summary", PropertyName = "Title" });
            tabs.Items.Add(first);
            tabs.Items.Add(second);
            var form = new FormSpecification("Sample") { Modal = true };
            form.Items.Add(group);
            form.Items.Add(tabs);
            form.Items.Add(new iLogicRuleControlSpec { Name = "Count", RuleName = "Count" });
            // Lets a test change the spec, such as its buttons or a rule button's behaviour,
            // before it is stored.
            change?.Invoke(form);
            Store(doc, form);
            return doc;
        }

        /// <summary>
        /// Saves each form, then saves a launcher that holds a button named after each form, in the
        /// order given.
        /// </summary>
        private static void Store(Document doc, params FormSpecification[] forms)
        {
            var storage = new UiAttributeStorage(doc);
            var launcher = new FormSpecification(FormSpecification.LauncherUiName);
            foreach (FormSpecification form in forms)
            {
                storage.SaveFormSpecification(form);
                launcher.Items.Add(new FormButtonControlSpec { Name = form.Name });
            }
            storage.SaveFormSpecification(launcher);
        }

        /// <summary>
        /// Converts whatever the API returns to a double so that numbers can be compared.
        /// </summary>
        private static double Value(AddinHost host, Document doc, string name) => Convert.ToDouble(host.Api.get_ParamValue(doc, name));

        /// <summary>Shows the part's form as a rule's iLogicForm.Show does; the look runs on the form once shown.</summary>
        private static FormReturnValue Show(AddinHost host, Document doc, string name, Action<DynamicForm> look)
        {
            FormReturnValue result = null;
            // The forms shown through this are modal, so result is set only after the look handler
            // has closed the form.
            AddinHost.WhenShown(look, () => result = new iLogic.iLogicForm(doc, host.Application).Show(name));
            return result;
        }

        internal static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).Single();

        [Fact]
        public void FormOfThePart_NewValuesReachTheParameters_RuleButtonRunsItsRule_DoneCloses()
        {
            using var host = new AddinHost();
            Document doc = SamplePart(host);
            string shownLength = null, shownMaterial = null, shownTitle = null;

            FormReturnValue result = Show(host, doc, "Sample", form =>
            {
                shownLength = Find<TextBox>(form, "Length").Text;
                shownMaterial = Find<ComboBox>(form, "Material").Text;
                shownTitle = Find<TextBox>(form, "Title").Text;
                var length = Find<TextBox>(form, "Length");
                length.Text = "30 mm";
                // Focus followed by Enter commits the typed value, as a keystroke would.
                length.Focus();
                SendEnter(length);
                Find<ComboBox>(form, "Material").SelectedIndex = 2;
                Find<CheckBox>(form, "Hollow").Checked = true;
                // The rule runs straight away, so Count goes from 0 to 1.
                Find<Button>(form, "Count").PerformClick();
                Find<Button>(form, "DoneButton").PerformClick();
            });

            Assert.Equal("20 mm", shownLength);
            Assert.Equal("Steel", shownMaterial);
            Assert.Equal(doc.DisplayName, shownTitle);
            // The expression keeps the text as typed, with its unit.
            Assert.Equal("30 mm", doc.Parameters["Length"].Expression);
            Assert.Equal("Brass", host.Api.get_ParamValue(doc, "Material"));
            Assert.Equal(true, host.Api.get_ParamValue(doc, "Hollow"));
            Assert.Equal(1.0, Value(host, doc, "Count"), 9);
            Assert.Equal(FormResult.Done, result.Result);
        }

        [Fact]
        public void ModalFormOverAnother_StandsOnTheStackWhileOpen()
        {
            using var host = new AddinHost();
            Document doc = host.NewPart();
            var outer = new FormSpecification("Outer") { Modal = true };
            outer.Items.Add(new FormButtonControlSpec { Name = "Inner" });
            // Outer holds a button that opens Inner, and Inner has OK and Cancel buttons.
            Store(doc, outer, new FormSpecification("Inner") { Modal = true, PredefinedButtons = FormPredefinedButtonsEnum.OkCancel });
            string[] stackInInner = null, stackAfterInner = null;
            Form outerForm = null, innerOwner = null;
            DynamicForm innerForm = null;

            FormReturnValue result = Show(host, doc, "Outer", form =>
            {
                outerForm = form;
                AddinHost.WhenShown<DynamicForm>(inner =>
                {
                    innerForm = inner;
                    // The stack lists the topmost form first, so while both are open Inner comes
                    // before Outer.
                    stackInInner = DynamicForm.ModalFormStack.Select(f => f.Text).ToArray();
                    innerOwner = inner.Owner;
                    Find<Button>(inner, "CancelButton").PerformClick();
                }, () => Find<Button>(form, "Inner").PerformClick());
                stackAfterInner = DynamicForm.ModalFormStack.Select(f => f.Text).ToArray();
                // Closing with Close rather than Done gives FormResult.Close.
                form.Close();
            });

            Assert.Equal(new[] { "Inner", "Outer" }, stackInInner);
            Assert.Same(outerForm, innerOwner);
            Assert.Equal(new[] { "Outer" }, stackAfterInner);
            // Once both forms are closed the stack is empty again, so later tests start from a
            // clean static stack.
            Assert.Empty(DynamicForm.ModalFormStack);
            Assert.Equal(FormResult.Cancel, innerForm.ReturnValue.Result);
            Assert.Equal(FormResult.Close, result.Result);
        }

        /// <summary>The Forms tab of the add-in's rule browser: the part's launcher, whose buttons open the forms.</summary>
        private static Control Launcher(AddinHost host)
        {
            host.Run("iLogic.RuleBrowser");
            // Last takes the final match, in the order of the open forms.
            Control[] tabs = System.Windows.Forms.Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("TabRuleSource", true)).ToArray();
            var browserTabs = (DevExpress.XtraTab.XtraTabControl)tabs.Last();
            // Switches to the Forms page and then returns the launcher button named Sample from
            // it.
            browserTabs.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)browserTabs.Controls.Find("tabInternalForms", true).Single();
            return browserTabs.SelectedTabPage.Controls.Find("Sample", true).Single();
        }

        [Fact]
        public void Launcher_ShowsAButtonPerForm_OpensTheFormClicked()
        {
            using var host = new AddinHost();
            Document doc = host.NewPart();
            Store(doc, new FormSpecification("Materials") { Modal = true }, new FormSpecification("Sample") { Modal = true });
            Control sample = Launcher(host);
            // The buttons next to Sample are the launcher's buttons, one for each stored form.
            Control[] buttons = sample.Parent.Controls.OfType<DevExpress.XtraEditors.SimpleButton>().ToArray();

            // opened lists the titles of the forms shown, so clicking Sample opens only that form.
            var opened = AddinHost.WhenShown<DynamicForm>(form => { }, () => ((Button)sample).PerformClick());

            Assert.Equal(new[] { "Materials", "Sample" }, buttons.Select(b => b.Name).OrderBy(n => n));
            // Each launcher button carries its FormButtonControl in Tag and uses the launcher's
            // context menu.
            Assert.IsType<FormButtonControl>(sample.Tag);
            Assert.Equal("UiLauncherContextMenu", sample.ContextMenuStrip.Name);
            Assert.Equal(new[] { "Sample" }, opened);
        }

        /// <summary>The launcher's button of the form "Sample", right-clicked: the item of its context menu picked.</summary>
        private static void Pick(Control button, string item)
        {
            ContextMenuStrip menu = button.ContextMenuStrip;
            // SetSourceControl is non-public, and calling it through reflection makes the button
            // the menu's source, as a right-click would. The item is clicked after the menu has
            // been closed.
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { button });
            menu.Show(button, new System.Drawing.Point(5, 5));
            ToolStripItem picked = menu.Items.Cast<ToolStripItem>().First(i => i.Text == item);
            menu.Close();
            picked.PerformClick();
        }

        [Fact]
        public void Designer_AddsAParameterControlAndATab_EditSavesTheForm()
        {
            using var host = new AddinHost();
            Document doc = SamplePart(host);
            doc.Parameters.UserParameters.AddByValue("Width", 1.0, "mm");
            Control sample = Launcher(host);

            AddinHost.WhenShown<ModelUiEditorDialog>(designer =>
            {
                var sources = Find<TreeView>(designer, "sourceTree");
                var formTree = Find<TreeView>(designer, "formTree");
                // Nodes.Find matches keys at every depth of the tree.
                sources.SelectedNode = sources.Nodes.Find("Width", true).Single();
                formTree.SelectedNode = formTree.Nodes.Find("Size", true).Single();
                Find<Button>(designer, "addButton").PerformClick();
                formTree.SelectedNode = formTree.Nodes.Find("Tabs", true).Single();
                // Adds a tab to Tabs, which is named Tab 3 after the two tabs already there.
                Find<Button>(designer, "tabButton").PerformClick();
                Find<Button>(designer, "m_okButton").PerformClick();
            }, () => Pick(sample, "Edit"));

            FormSpecification saved = new UiAttributeStorage(doc).LoadFormSpecification("Sample");
            var size = (ControlGroupSpec)saved.Items[0];
            // Width is appended at the end of the Size group.
            Assert.Equal("Width", Assert.IsType<NumericParameterControlSpec>(size.Items.Last()).ParameterName);
            Assert.Equal(new[] { "Options", "Document", "Tab 3" }, ((ControlTabGroupSpec)saved.Items[1]).Items.Select(tab => tab.Name));
        }

        [Fact]
        public void OkCancelForm_HoldsValuesUntilAnApplyingRuleButton_DropsThemOnCancel()
        {
            using var host = new AddinHost();
            Document doc = SamplePart(host, spec =>
            {
                // With OK and Cancel, the form holds edited values until they are applied.
                spec.PredefinedButtons = FormPredefinedButtonsEnum.OkCancel;
                ((iLogicRuleControlSpec)spec.Items[2]).RuleButtonBehavior = RuleButtonBehavior.ApplyValuesAndRunRule;
            });
            doc.Parameters.UserParameters.AddByValue("Seen", 0.0, "mm");
            // The rule now copies Length into Seen, which shows the value the rule saw.
            host.Api.GetRule(doc, "Count").Text = "Seen = Length";
            string lengthBeforeApply = null;

            FormReturnValue result = Show(host, doc, "Sample", form =>
            {
                var length = Find<TextBox>(form, "Length");
                length.Text = "35 mm";
                SendEnter(length);
                // After Enter alone the parameter still holds 20 mm, because the value is pending.
                lengthBeforeApply = doc.Parameters["Length"].Expression;
                // This button applies the pending values and then runs the rule, so Length becomes
                // 35 mm and Seen gets the same value.
                Find<Button>(form, "Count").PerformClick();
                Find<ComboBox>(form, "Material").SelectedIndex = 1;
                // Cancel drops the Material change made after the apply, so Material stays Steel.
                Find<Button>(form, "CancelButton").PerformClick();
            });

            Assert.Equal("20 mm", lengthBeforeApply);
            Assert.Equal("35 mm", doc.Parameters["Length"].Expression);
            Assert.Equal(Value(host, doc, "Length"), Value(host, doc, "Seen"), 9);
            Assert.Equal("Steel", host.Api.get_ParamValue(doc, "Material"));
            Assert.Equal(FormResult.Cancel, result.Result);
        }

        [Fact]
        public void Designer_ClosedWithoutOkAfterAChange_AsksWhetherToKeepIt()
        {
            using var host = new AddinHost();
            Document doc = SamplePart(host);
            Control sample = Launcher(host);
            // The prompter answers the designer's questions in order: Cancel first, then Yes.
            var answers = new System.Collections.Generic.Queue<int>(new[] { (int)DialogResult.Cancel, (int)DialogResult.Yes });
            ((CommandManagerObject)host.Application.CommandManager).Prompter = (message, buttons, title) => answers.Dequeue();
            bool openAfterFirstAnswer = false;

            AddinHost.WhenShown<ModelUiEditorDialog>(designer =>
            {
                var formTree = Find<TreeView>(designer, "formTree");
                formTree.SelectedNode = formTree.Nodes.Find("Hollow", true).Single();
                // Deleting Hollow changes the form, so leaving without OK asks first.
                Find<Button>(designer, "deleteButton").PerformClick();
                // The first answer, Cancel, keeps the designer open.
                Find<Button>(designer, "m_cancelButton").PerformClick();
                openAfterFirstAnswer = designer.Visible;
                // The second answer, Yes, keeps the change, and both queued answers are now used.
                Find<Button>(designer, "m_cancelButton").PerformClick();
            }, () => Pick(sample, "Edit"));

            Assert.True(openAfterFirstAnswer);
            Assert.Empty(answers);
            FormSpecification saved = new UiAttributeStorage(doc).LoadFormSpecification("Sample");
            // The Options tab's group is empty, which shows that the deletion was saved.
            Assert.Empty(((ControlGroupSpec)((ControlTabGroupSpec)saved.Items[1]).Items[0]).Items);
        }

        /// <summary>
        /// Calls the protected OnKeyDown with Enter through reflection, which commits the text
        /// box's value as a keystroke would.
        /// </summary>
        private static void SendEnter(TextBox box) =>
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
    }
}
