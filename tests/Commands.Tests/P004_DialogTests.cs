/*
 * Tests shared iLogic dialog and control classes. ButtonsDialog is a CommonModalDialog that
 * records Apply and Help presses and runs a scripted action once it is shown. PlacedForm persists
 * its window state and closes itself as soon as it appears. WhenShown polls the open forms on a
 * WinForms timer so a test can inspect a modal message box and then press one of its buttons. The
 * tests check dialog results, help topics, saved bounds, combo box validation and the find
 * control's keys.
 */
namespace Commands.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Common.Utility;
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.CommonUI.Utility;
    using HelpManagerObject = Inventor.HelpManagerObject;
    using Xunit;

    public class ButtonsDialog : CommonModalDialog
    {
        public List<string> Pressed = new List<string>();
        /// <summary>
        /// Must be set before each ShowDialog; a null action throws when the posted call runs.
        /// </summary>
        public Action<ButtonsDialog> OnShownDo;

        public ButtonsDialog()
        {
            ShowApplyButton = true;
            ShowHelpButton = true;
            TheHelpButton.HelpTopic = "Buttons.htm";
        }

        /// <summary>
        /// Any name other than OK, Cancel or Apply presses the help button. InvokeOnClick raises
        /// the chosen button's Click event.
        /// </summary>
        public void Press(string name) => InvokeOnClick(name == "OK" ? OkButton : name == "Cancel" ? TheCancelButton : name == "Apply" ? (Control)ApplyButton : TheHelpButton, EventArgs.Empty);

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Posting the action runs it inside the modal loop after Shown has finished, so the
            // presses reach a fully shown dialog.
            BeginInvoke((MethodInvoker)(() => OnShownDo(this)));
        }

        /// <summary>
        /// Only Apply and Help are recorded; OK and Cancel end the dialog through its result
        /// instead.
        /// </summary>
        protected override void OnApplyButton() => Pressed.Add("Apply");
        protected override void OnHelpButton() => Pressed.Add("Help");
    }

    [PersistWindowState]
    public class PlacedForm : CommonForm
    {
        public PlacedForm()
        {
            StartPosition = FormStartPosition.Manual;
            // Closing is posted so the form is shown first; closing it lets the attribute save its
            // bounds.
            Shown += (sender, e) => BeginInvoke((MethodInvoker)Close);
        }
    }

    [Collection("host")]
    public class P004_DialogTests
    {
        /// <summary>Looks at the first open form of type T once it is shown, then clicks one of its buttons.</summary>
        private static void WhenShown<T>(string buttonName, Action<T> look) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the message box's
            // modal loop. It checks every 50 ms for a visible form of type T and stops after the
            // first one it finds.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                look(form);
                ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void CommonModalDialog_ReturnsThePressedButton_ApplyAndHelpKeepItOpen()
        {
            var help = new HelpManagerObject();
            // A static setting, so help presses from every HelpButton are recorded in this
            // manager.
            HelpButton.HelpManager = help;
            using var dialog = new ButtonsDialog { OnShownDo = d => { d.Press("Apply"); d.Press("Help"); d.Press("OK"); } };

            DialogResult ok = dialog.ShowDialog();
            dialog.OnShownDo = d => d.Press("Cancel");
            // The same dialog is shown a second time, and Pressed keeps its entries from the first
            // showing.
            DialogResult cancel = dialog.ShowDialog();

            Assert.Equal(DialogResult.OK, ok);
            Assert.Equal(DialogResult.Cancel, cancel);
            Assert.Equal(new[] { "Apply", "Help" }, dialog.Pressed);
            // Apply and Help leave the dialog open, and a single help topic is shown, ending with
            // the dialog's Buttons.htm.
            Assert.Single(help.ShownTopics);
            Assert.EndsWith("::Buttons.htm", help.ShownTopics[0]);
        }

        [Fact]
        public void OurMessageBox_ShowsYesNoInTheThemesSkin_AndReturnsYesOrNo()
        {
            // ThemeState.Update, which reads the host's theme, also sets WPF brushes, which mono lacks: the light theme stays.
            Color background = Color.Empty;
            WhenShown<MessageDialog>("OK_button", form => background = form.BackColor);
            DialogResult answer = OurMessageBox.Show("Replace the rule?", "Rules", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            WhenShown<MessageDialog>("Cancel_button", form => { });
            DialogResult no = OurMessageBox.Show("Replace the rule?", "Rules", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            Assert.Equal(DialogResult.Yes, answer);
            Assert.Equal(DialogResult.No, no);
            Assert.Equal(Color.FromArgb(238, 238, 238).ToArgb(), background.ToArgb());
        }

        [Fact]
        public void FormSettings_SaveTheSizeAndPosition_AndTheNextOpenRestoresThem()
        {
            using (var first = new PlacedForm())
            {
                // Bounds are set during Load, before the first form is shown and closed.
                first.Load += (sender, e) => first.Bounds = new Rectangle(123, 77, 345, 234);
                first.ShowDialog();
            }

            using var second = new PlacedForm();
            Rectangle restored = Rectangle.Empty;
            second.Shown += (sender, e) => restored = second.Bounds;
            second.ShowDialog();

            // A fresh form of the same type opens at the saved bounds; the manual start position
            // keeps Windows from placing it elsewhere.
            Assert.Equal(new Rectangle(123, 77, 345, 234), restored);
        }

        [Fact]
        public void NotEditableComboBox_RefusesAValueNotInItsItems()
        {
            using var combo = new NotEditableComboBox();
            combo.Properties.Items.Add("Part");
            combo.Properties.Items.Add("Assembly");

            combo.EditValue = "Assembly";
            // The value missing from the items is refused, and both EditValue and Text keep
            // "Assembly".
            combo.EditValue = "Drawing";

            Assert.Equal("Assembly", combo.EditValue);
            Assert.Equal("Assembly", combo.Text);
        }

        private class KeyedFindControl : CommonFindControl
        {
            public KeyedFindControl(CommonTreeList tree) : base(tree, null) { }
            /// <summary>
            /// Calls the protected key handler directly, so no focus or real keystroke is needed.
            /// </summary>
            public void Press(Keys key) => teFind_KeyDownCore(FindEdit, new KeyEventArgs(key));
        }

        [Fact]
        public void CommonFindControl_NoMatchClearsTheFocus_EscRestoresTheNodeFoundWhileFiltering_ASecondEscCloses()
        {
            using var form = new Form();
            var tree = new CommonTreeList { Dock = DockStyle.Fill };
            var rules = new DevExpress.XtraTreeList.Nodes.TreeListNode("Rules");
            rules.Nodes.Add(new DevExpress.XtraTreeList.Nodes.TreeListNode("Rule0"));
            rules.Nodes.Add(new DevExpress.XtraTreeList.Nodes.TreeListNode("SizeRule"));
            tree.Nodes.Add(rules);
            var find = new KeyedFindControl(tree);
            form.Controls.Add(tree);
            form.Controls.Add(find);
            form.Show();
            tree.FocusedNode = rules;

            // "size" matches SizeRule regardless of case and focuses it. "sizes" matches nothing
            // and clears the focus.
            find.FindEdit.Text = "size";
            DevExpress.XtraTreeList.Nodes.TreeListNode found = tree.FocusedNode;
            find.FindEdit.Text = "sizes";
            DevExpress.XtraTreeList.Nodes.TreeListNode unmatched = tree.FocusedNode;
            find.Press(Keys.Escape);

            Assert.Equal("SizeRule", found.Text);
            Assert.Null(unmatched);
            Assert.Equal("", find.FindEdit.Text);
            Assert.Same(found, tree.FocusedNode);
            Assert.True(find.Visible);
            // The first Esc empties the text, refocuses the node found earlier and keeps the
            // control shown; a second Esc hides it.
            find.Press(Keys.Escape);
            Assert.False(find.Visible);
        }
    }
}
