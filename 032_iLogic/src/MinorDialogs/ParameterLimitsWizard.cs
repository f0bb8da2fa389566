/*
 * Turns a minimum and a maximum typed into a small form into rule code for the chosen variable and
 * hands that code to the owning rule editor. Apply builds one line per filled limit, inserts the
 * lines through RuleDialog and closes. Closing clears the editor's ParamLimitsDialog, so the
 * editor no longer holds this form.
 */
using System;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using iLogic.My.Resources;

namespace iLogic
{
    /// <summary>
    /// The rule editor's wizard that writes the code keeping a value between limits: a minimum, a maximum or both, for
    /// the variable (or parameter) selected in the rule; the code goes at the rule's cursor.
    /// </summary>
    internal class ParameterLimitsWizard : CommonForm
    {
        private readonly TextBox m_variable = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox m_minimum = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox m_maximum = new TextBox { Dock = DockStyle.Top };

        internal ParameterLimitsWizard()
        {
            Text = Titles.ParameterLimits;
            var apply = new Button { Text = "OK", Dock = DockStyle.Bottom };
            apply.Click += (sender, e) => Apply();
            // Top-docked controls added later sit higher. From the top, the form shows the
            // variable, then the minimum label and box, then the maximum label and box.
            Controls.Add(apply);
            Controls.Add(m_maximum);
            Controls.Add(new Label { Text = StringsA1.MaximumBoxFormatting, Dock = DockStyle.Top });
            Controls.Add(m_minimum);
            Controls.Add(new Label { Text = StringsA1.MinimumBoxFormatting, Dock = DockStyle.Top });
            Controls.Add(m_variable);
        }

        internal EditRuleDialog RuleDialog { get; set; }

        internal string VariableName
        {
            get => m_variable.Text;
            set => m_variable.Text = value;
        }

        private void Apply()
        {
            string code = string.Empty;
            // A blank or whitespace-only limit adds no line. For example, a minimum of 2 with an
            // empty maximum gives only the MinimumValueRule line, filled with the variable and 2.
            if (m_minimum.Text.Trim().Length > 0)
            {
                code += string.Format(StringsA1.MinimumValueRule, VariableName, m_minimum.Text.Trim()) + Environment.NewLine;
            }
            if (m_maximum.Text.Trim().Length > 0)
            {
                code += string.Format(StringsA1.MaximumValueRule, VariableName, m_maximum.Text.Trim()) + Environment.NewLine;
            }
            // Without an editor nothing is inserted, but the form still closes.
            RuleDialog?.SetSelectedText(code);
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (RuleDialog != null)
            {
                RuleDialog.ParamLimitsDialog = null;
            }
            base.OnFormClosed(e);
        }
    }
}
