namespace ILogicForms.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Interfaces;
    using Autodesk.iLogic.UiBuilder;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Xunit;

    [Collection("forms")]
    public class UiBuilderTests
    {
        /// <summary>
        /// A document with a length, a material from a list and a flag, and a form over them: a group
        /// with the length and the material, a tab group whose second tab holds the flag and the
        /// document's title, and a button that runs a rule.
        /// </summary>
        internal static FormSpecification SampleForm(TestConnector connector)
        {
            connector.Parameters.Add("Length", 2.0);
            connector.Parameters.Add("Material", "Steel");
            connector.Parameters.Add("Hollow", false);
            connector.ValueLists["Material"] = new[] { "Steel", "Aluminum", "Brass" };
            connector.RuleCode["Resize"] = () => connector.Parameters["Length"].Value = 50.0;

            var group = new ControlGroupSpec { Name = "Size" };
            group.Items.Add(new NumericParameterControlSpec { Name = "Length", ParameterName = "Length" });
            group.Items.Add(new MultiValueTextParameterControlSpec { Name = "Material", ParameterName = "Material" });
            var tabs = new ControlTabGroupSpec { Name = "Tabs" };
            var first = new ControlGroupSpec { Name = "Options" };
            first.Items.Add(new BooleanParameterControlSpec { Name = "Hollow", ParameterName = "Hollow" });
            var second = new ControlGroupSpec { Name = "Document" };
            second.Items.Add(new TextPropertyControlSpec { Name = "Title", PropertySetName = "Summary", PropertyName = "Title" });
            tabs.Items.Add(first);
            tabs.Items.Add(second);
            var form = new FormSpecification("Sample") { Modal = true };
            form.Items.Add(group);
            form.Items.Add(tabs);
            form.Items.Add(new iLogicRuleControlSpec { Name = "Make it long", RuleName = "Resize" });
            return form;
        }

        /// <summary>Runs the action on the form once it is shown.</summary>
        internal static void WhenShown(Form form, Action action) =>
            form.Shown += (sender, e) => form.BeginInvoke((MethodInvoker)(() => action()));

        internal static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).Single();

        [Fact]
        public void DynamicForm_NewValueReachesTheParameter_RuleButtonRunsItsRule_DoneCloses()
        {
            var connector = new TestConnector();
            var form = new DynamicForm(new FormImplementation(SampleForm(connector)), null, connector, false);
            string shownLength = null, shownMaterial = null, shownTitle = null;
            WhenShown(form, () =>
            {
                shownLength = Find<TextBox>(form, "Length").Text;
                shownMaterial = Find<ComboBox>(form, "Material").Text;
                shownTitle = Find<TextBox>(form, "Title").Text;
                var length = Find<TextBox>(form, "Length");
                length.Text = "30 mm";
                length.Focus();
                SendEnter(length);
                Find<ComboBox>(form, "Material").SelectedIndex = 2;
                Find<CheckBox>(form, "Hollow").Checked = true;
                Find<Button>(form, "Make it long").PerformClick();
                Find<Button>(form, "DoneButton").PerformClick();
            });

            form.ShowDialog();

            Assert.Equal("20 mm", shownLength);
            Assert.Equal("Steel", shownMaterial);
            Assert.Equal("Part1", shownTitle);
            Assert.Equal(new[] { "set Length = 30 mm", "set Material = Brass", "set Hollow = True", "run Resize" }, connector.Log);
            Assert.Equal(50.0, connector.Parameters["Length"].Value);
            Assert.Equal("Brass", connector.Parameters["Material"].Value);
            Assert.Equal(FormResult.Done, form.ReturnValue.Result);
        }

        /// <summary>Shows a form as the add-in's connector does: a modal form over the top modal form.</summary>
        internal static DynamicForm ShowAsTheAddInDoes(FormSpecification spec, TestConnector connector, Action<DynamicForm> whenShown)
        {
            var form = new DynamicForm(new FormImplementation(spec), null, connector, false);
            WhenShown(form, () => whenShown(form));
            if (DynamicForm.ModalFormStack.Count == 0)
                form.ShowDialog();
            else
                form.ShowDialog(DynamicForm.ModalFormStack.Peek());
            return form;
        }

        [Fact]
        public void ModalFormOverAnother_StandsOnTheStackWhileOpen()
        {
            var connector = new TestConnector();
            var outer = new FormSpecification("Outer") { Modal = true };
            outer.Items.Add(new FormButtonControlSpec { Name = "Inner" });
            var inner = new FormSpecification("Inner") { Modal = true, PredefinedButtons = FormPredefinedButtonsEnum.OkCancel };
            string[] stackInInner = null, stackAfterInner = null;
            Form innerOwner = null;
            DynamicForm innerForm = null;
            connector.OnShowForm = name => innerForm = ShowAsTheAddInDoes(inner, connector, form =>
            {
                stackInInner = DynamicForm.ModalFormStack.Select(f => f.Text).ToArray();
                innerOwner = form.Owner;
                Find<Button>(form, "CancelButton").PerformClick();
            });

            DynamicForm outerForm = ShowAsTheAddInDoes(outer, connector, form =>
            {
                Find<Button>(form, "Inner").PerformClick();
                stackAfterInner = DynamicForm.ModalFormStack.Select(f => f.Text).ToArray();
                form.Close();
            });

            Assert.Equal(new[] { "Inner", "Outer" }, stackInInner);
            Assert.Same(outerForm, innerOwner);
            Assert.Equal(new[] { "Outer" }, stackAfterInner);
            Assert.Empty(DynamicForm.ModalFormStack);
            Assert.Equal(FormResult.Cancel, innerForm.ReturnValue.Result);
            Assert.Equal(FormResult.Close, outerForm.ReturnValue.Result);
        }

        [Fact]
        public void Launcher_ShowsAButtonPerForm_OpensTheFormClicked()
        {
            var connector = new TestConnector();
            var launcher = new FormSpecification(FormSpecification.LauncherUiName);
            launcher.Items.Add(new FormButtonControlSpec { Name = "Sizes" });
            launcher.Items.Add(new FormButtonControlSpec { Name = "Materials" });
            launcher.Items.Add(new iLogicRuleControlSpec { Name = "Check", RuleName = "Check" });
            var menu = new ContextMenuStrip();
            using var page = new Form();
            var layoutControl = LayoutControlFactory.CreateLayoutControl();
            page.Controls.Add(layoutControl);
            new UiLayoutControl(layoutControl, new FormImplementation(launcher), connector, menu, true);
            string opened = null;
            connector.OnShowForm = name => ShowAsTheAddInDoes(new FormSpecification(name) { Modal = true }, connector, form =>
            {
                opened = form.Text;
                form.Close();
            });
            Button[] buttons = null;
            WhenShown(page, () =>
            {
                buttons = layoutControl.Controls.Find("Materials", true).Concat(layoutControl.Controls.Find("Sizes", true)).OfType<Button>().ToArray();
                buttons[0].PerformClick();
                page.Close();
            });

            page.ShowDialog();

            Assert.Equal(2, buttons.Length);
            Assert.IsType<FormButtonControl>(buttons[0].Tag);
            Assert.Same(menu, buttons[0].ContextMenuStrip);
            Assert.Equal("Materials", opened);
            Assert.Equal(new[] { "show Materials (global)" }, connector.Log);
        }

        [Fact]
        public void Designer_AddsAParameterControlAndATab_ReturnsTheModifiedForm()
        {
            var connector = new TestConnector();
            FormSpecification spec = SampleForm(connector);
            connector.Parameters.Add("Width", 10.0);
            int itemsBefore = spec.Items.Count;
            using var designer = new ModelUiEditorDialog(connector, new FormImplementation(spec), null, false);
            WhenShown(designer, () =>
            {
                var sources = Find<TreeView>(designer, "sourceTree");
                var formTree = Find<TreeView>(designer, "formTree");
                sources.SelectedNode = sources.Nodes.Find("Width", true).Single();
                formTree.SelectedNode = formTree.Nodes.Find("Size", true).Single();
                Find<Button>(designer, "addButton").PerformClick();
                formTree.SelectedNode = formTree.Nodes.Find("Tabs", true).Single();
                Find<Button>(designer, "tabButton").PerformClick();
                Find<Button>(designer, "m_okButton").PerformClick();
            });

            Assert.Equal(DialogResult.OK, designer.ShowDialog());

            FormSpecification modified = designer.ModifiedFormSpec.FormSpecification;
            var size = (ControlGroupSpec)modified.Items[0];
            var width = Assert.IsType<NumericParameterControlSpec>(size.Items.Last());
            Assert.Equal("Width", width.ParameterName);
            var tabs = (ControlTabGroupSpec)modified.Items[1];
            Assert.Equal(new[] { "Options", "Document", "Tab 3" }, tabs.Items.Select(tab => tab.Name));
            Assert.True(designer.CustomizationInvalidated);
            Assert.Equal(2, ((ControlGroupSpec)spec.Items[0]).Items.Count);
            Assert.Equal(itemsBefore, spec.Items.Count);
        }

        [Fact]
        public void OkCancelForm_HoldsValuesUntilAnApplyingRuleButton_DropsThemOnCancel_RefusesABadExpression()
        {
            var connector = new TestConnector();
            FormSpecification spec = SampleForm(connector);
            spec.PredefinedButtons = FormPredefinedButtonsEnum.OkCancel;
            ((iLogicRuleControlSpec)spec.Items[2]).RuleButtonBehavior = RuleButtonBehavior.ApplyValuesAndRunRule;
            connector.RuleCode["Resize"] = () => connector.Log.Add("rule sees Length " + connector.Parameters["Length"].Value);
            var form = new DynamicForm(new FormImplementation(spec), null, connector, false);
            var logBeforeApply = new string[0];
            WhenShown(form, () =>
            {
                var length = Find<TextBox>(form, "Length");
                length.Text = "ten";
                SendEnter(length);
                length.Text = "35 mm";
                SendEnter(length);
                logBeforeApply = connector.Log.ToArray();
                Find<Button>(form, "Make it long").PerformClick();
                Find<ComboBox>(form, "Material").SelectedIndex = 1;
                Find<Button>(form, "CancelButton").PerformClick();
            });

            form.ShowDialog();

            Assert.Empty(logBeforeApply);
            Assert.Equal(new[] { "set Length = 35 mm", "run Resize", "rule sees Length 3.5" }, connector.Log);
            Assert.Equal("Steel", connector.Parameters["Material"].Value);
            Assert.Equal(FormResult.Cancel, form.ReturnValue.Result);
        }

        [Fact]
        public void Designer_ClosedWithoutOkAfterAChange_AsksWhetherToKeepIt()
        {
            var connector = new TestConnector();
            FormSpecification spec = SampleForm(connector);
            var answers = new Queue<DialogResult>(new[] { DialogResult.Cancel, DialogResult.Yes });
            ModelUiEditorDialog.SaveChangesPrompter = () => answers.Dequeue();
            using var designer = new ModelUiEditorDialog(connector, new FormImplementation(spec), null, false);
            bool openAfterFirstAnswer = false;
            WhenShown(designer, () =>
            {
                var formTree = Find<TreeView>(designer, "formTree");
                formTree.SelectedNode = formTree.Nodes.Find("Hollow", true).Single();
                Find<Button>(designer, "deleteButton").PerformClick();
                Find<Button>(designer, "m_cancelButton").PerformClick();
                openAfterFirstAnswer = designer.Visible;
                Find<Button>(designer, "m_cancelButton").PerformClick();
            });

            DialogResult result = designer.ShowDialog();
            ModelUiEditorDialog.SaveChangesPrompter = null;

            Assert.True(openAfterFirstAnswer);
            Assert.Equal(DialogResult.OK, result);
            Assert.Empty(((ControlGroupSpec)((ControlTabGroupSpec)designer.ModifiedFormSpec.FormSpecification.Items[1]).Items[0]).Items);
        }

        private static void SendEnter(TextBox box) =>
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
    }
}
