/*
 * Shows a fixed-size dialog with a read-only prompt, two radio buttons and an OK button that
 * closes it with DialogResult.OK. The constructor builds the controls, fills in the caller's texts
 * and starting choice, and then attaches two handlers. The handlers share the m_inChange flag, so
 * changing either button sets the other to its opposite. RadioButton1 is public, so its Checked
 * state can be read from outside the class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.iLogic.RuntimeDialogs
{
    /// <summary>
    /// Two-option chooser in which exactly one of the two radio buttons is always checked.
    /// </summary>
    [DesignerGenerated]
    public class GenericRadioButtonBox : Form
    {
        /// <summary>
        /// True only while one handler is setting the other button, so the handler that is
        /// re-entered returns at once.
        /// </summary>
        private bool m_inChange;
        private IContainer components;
        internal Button OK_Button;
        internal Label Label1;
        internal TextBox TextBox1;
        public RadioButton RadioButton1; // read by 032, which shows this box too
        internal RadioButton RadioButton2;

        /// <summary>
        /// ChooseButton1 picks the option that starts checked, and the other starts unchecked.
        /// </summary>
        public GenericRadioButtonBox(string DialogTitle, string Prompt, string Button1Label, string Button2Label, bool ChooseButton1)
        {
            InitializeComponent();
            Text = DialogTitle;
            TextBox1.Text = Prompt;
            RadioButton1.Text = Button1Label;
            RadioButton2.Text = Button2Label;
            // Both values are set here, overriding the designer default where RadioButton1 starts
            // checked; for example, ChooseButton1 false gives RadioButton1 unchecked and
            // RadioButton2 checked.
            RadioButton1.Checked = ChooseButton1;
            RadioButton2.Checked = !ChooseButton1;
            // The handlers are attached only after the initial Checked values are set, so the
            // setup above does not run them.
            RadioButton1.CheckedChanged += RadioButton1_CheckedChanged;
            RadioButton2.CheckedChanged += RadioButton2_CheckedChanged;
        }

        private void RadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_inChange)
            {
                return;
            }
            // The assignment below raises the other button's CheckedChanged. The flag stops that
            // handler from writing back into this button and recursing.
            m_inChange = true;
            RadioButton2.Checked = !RadioButton1.Checked;
            m_inChange = false;
        }

        /// <summary>
        /// When a click checks RadioButton2, this sets RadioButton1 to false, and the nested
        /// RadioButton1 handler sees m_inChange and returns.
        /// </summary>
        private void RadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (m_inChange)
            {
                return;
            }
            m_inChange = true;
            RadioButton1.Checked = !RadioButton2.Checked;
            m_inChange = false;
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing components throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Each control's size, position and text come from the assembly's resources through
        /// ApplyResources, and AcceptButton makes Enter press OK.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new InAssemblyComponentResourceManager(typeof(GenericRadioButtonBox));
            OK_Button = new Button();
            Label1 = new Label();
            TextBox1 = new TextBox();
            RadioButton1 = new RadioButton();
            RadioButton2 = new RadioButton();
            SuspendLayout();
            //
            // OK_Button
            //
            resources.ApplyResources(OK_Button, "OK_Button");
            OK_Button.DialogResult = DialogResult.OK;
            OK_Button.Name = "OK_Button";
            //
            // Label1
            //
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            //
            // TextBox1
            //
            TextBox1.BackColor = SystemColors.ControlDark;
            resources.ApplyResources(TextBox1, "TextBox1");
            TextBox1.Name = "TextBox1";
            TextBox1.ReadOnly = true;
            //
            // RadioButton1
            //
            resources.ApplyResources(RadioButton1, "RadioButton1");
            RadioButton1.Checked = true;
            RadioButton1.Name = "RadioButton1";
            RadioButton1.TabStop = true;
            RadioButton1.UseVisualStyleBackColor = true;
            //
            // RadioButton2
            //
            resources.ApplyResources(RadioButton2, "RadioButton2");
            RadioButton2.Name = "RadioButton2";
            RadioButton2.UseVisualStyleBackColor = true;
            //
            // GenericRadioButtonBox
            //
            AcceptButton = OK_Button;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(RadioButton2);
            Controls.Add(RadioButton1);
            Controls.Add(TextBox1);
            Controls.Add(Label1);
            Controls.Add(OK_Button);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GenericRadioButtonBox";
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
