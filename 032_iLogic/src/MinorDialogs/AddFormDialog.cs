using System.Windows.Forms;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilderCore.Storage;
using iLogic.My.Resources;

namespace iLogic.MinorDialogs
{
    /// <summary>
    /// Asks the name of a new form and whether it is a global form (kept in the global forms' folder) or the document's;
    /// the name proposed is the first free one, and a name that the chosen store holds already is refused.
    /// </summary>
    internal class AddFormDialog : CommonModalDialog
    {
        private readonly TextBox m_name = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox m_global = new CheckBox { Dock = DockStyle.Top, Text = Titles.iLogicForm + " (global)" };
        private readonly ErrorProvider m_error = new ErrorProvider();
        private readonly UiStorage m_documentStorage;
        private readonly UiStorage m_globalStorage;

        internal AddFormDialog(Inventor.Document doc, Inventor.Application app)
        {
            Text = Titles.AddiLogicForm;
            m_documentStorage = new UiAttributeStorage(doc);
            m_globalStorage = new UiFileStorage(app);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.Add(m_global);
            panel.Controls.Add(m_name);
            Controls.Add(panel);
            panel.BringToFront();
            m_global.Enabled = m_globalStorage.HaveWriteAccess;
            m_global.CheckedChanged += (sender, e) => ProposeName();
            ProposeName();
        }

        internal bool GlobalFormWanted => m_global.Checked;

        internal string FormName => m_name.Text.Trim();

        private UiStorage Storage => GlobalFormWanted ? m_globalStorage : m_documentStorage;

        private void ProposeName() =>
            m_name.Text = UiStorageCommon.GetAvailableName(Storage.UsedNames(string.Empty), Autodesk.iLogic.Common.Resources.Strings.Form, false);

        /// <summary>Checked as the OK button's result closes the dialog, which under mono is before its click's handler.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && (FormName.Length == 0 || Storage.UsedNames(string.Empty).Contains(FormName)))
            {
                m_error.SetError(m_name, StringsA1.PleaseChooseADifferentName);
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
