using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// The built-in two-option box of RunDialogs.InputRadioBox: a prompt, two radio buttons (one of
    /// them always checked) and OK.
    /// </summary>
    public class GenericRadioButtonBox : Form
    {
        internal Label Label1;
        internal RadioButton RadioButton1;
        internal RadioButton RadioButton2;
        internal Button OK_Button;

        public GenericRadioButtonBox(string DialogTitle, string Prompt, string Button1Label, string Button2Label, bool ChooseButton1)
        {
            Label1 = new Label { Text = Prompt, AutoSize = true, MaximumSize = new Size(320, 0), Location = new Point(12, 12) };
            RadioButton1 = new RadioButton { Text = Button1Label, AutoSize = true, Checked = ChooseButton1 };
            RadioButton2 = new RadioButton { Text = Button2Label, AutoSize = true, Checked = !ChooseButton1 };
            OK_Button = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { Label1, RadioButton1, RadioButton2, OK_Button });

            Text = DialogTitle;
            AcceptButton = OK_Button;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RadioButton1.Location = new Point(20, Label1.Bottom + 12);
            RadioButton2.Location = new Point(20, RadioButton1.Bottom + 6);
            OK_Button.Location = new Point(Math.Max(Label1.Right, 240) - OK_Button.Width, RadioButton2.Bottom + 12);
            ClientSize = new Size(Math.Max(Label1.Right, 240) + 12, OK_Button.Bottom + 12);
        }
    }
}
