/*
 * Asks what to do when the external rule being edited is in a read-only file. Overwrite clears the
 * file's read-only flag, and Save As moves the edit to a new file. Save As asks the tree edit
 * dialog for a path and creates an empty UTF-8 file there if none exists. It then points both the
 * rule being edited and the evaluation container at a new file rule that keeps the old rule's
 * options, and retitles the owner dialog. A path outside the external rule folders is added to the
 * external rule tree as an extra rule.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using iLogic.My.Resources;

namespace iLogic.MinorDialogs
{
    internal class ReadOnlyExternalRuleDialog : Autodesk.iLogic.CommonUI.UI.CommonModalDialog
    {
        #region Fields and constructor

        private readonly RuleBeingEdited m_ruleEd;
        private readonly RuleEvalContainer m_evalCont;
        private readonly EditRuleDialog m_ownerDialog;
        private readonly string m_filePath;

        internal ReadOnlyExternalRuleDialog(EditRuleDialog ownerDialog, RuleBeingEdited ruleEd,
            RuleEvalContainer evalCont)
        {
            InitializeComponent();

            // The standard buttons are relabelled: the extra button becomes Save As and OK becomes
            // Overwrite.
            ExtraButton.Text = StringsA1.SaveAs;
            OkButton.Text = StringsA1.Overwrite;
            ShowExtraButton = true;
            m_ruleEd = ruleEd;
            m_evalCont = evalCont;
            m_ownerDialog = ownerDialog;
            // The rule being edited is expected to be a file rule, because its file name is the
            // path that both buttons act on.
            m_filePath = (m_ruleEd.Rule as LmiRuleInFile).FileName;
            Tag = "ReadOnlyExternalRule";
        }
        #endregion

        protected override void OnExtraButton()
        {
            var treeEditDlg = StandardAddInServer.Instance.NonModalDlgs.GetDialog("TreeEdit") as IlogicBrowserTreeEditDialog;
            var filePath = treeEditDlg.GetNewRuleFilePath(m_filePath);
            // A null or blank path changes nothing and leaves DialogResult as it was.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                if (!File.Exists(filePath))
                {
                    // An existing file is left untouched, and a new one is written empty so the
                    // rule has a file to load.
                    File.WriteAllText(filePath, string.Empty, Encoding.UTF8);
                }

                var newRule = new LmiRuleInFile(filePath)
                {
                    RuleOptions = m_ruleEd.Rule.RuleOptions
                };
                m_evalCont.Rule = newRule;
                // Both the evaluation container and the edit state get the same new rule object,
                // so they stay in agreement.
                m_ruleEd.Rule = newRule;
                m_ownerDialog.SetDialogTitle(newRule.Name);
                if (!ExternalRules.ExternalRuleTree.FileIsUnderExternalRuleDirectories(filePath))
                {
                    treeEditDlg.AddAdditionalExternalRule(filePath);
                    // The external tree is re-sorted ascending so the newly added rule lands in
                    // order.
                    treeEditDlg.TreeViewExternal.Columns[0].SortOrder = SortOrder.Ascending;

                }
                DialogResult = DialogResult.OK;
            }
        }

        protected override void OnOkButton()
        {
            if (FileUtility.SetFileReadOnly(m_filePath, false) == false)
            {
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                        ExceptionMsgs.CannotClearReadOnlyFlag, m_filePath), Titles.iLogic,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Setting DialogResult to None keeps the modal dialog open after the warning, so
                // the user can choose Save As instead.
                DialogResult = DialogResult.None;
            }
            else
            {
                // Only a successful flag change closes the dialog with OK.
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region components        

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl m_infoTextLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadOnlyExternalRuleDialog));
            this.m_infoTextLabel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_infoTextLabel
            // 
            resources.ApplyResources(this.m_infoTextLabel, "m_infoTextLabel");
            this.m_infoTextLabel.Name = "m_infoTextLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_infoTextLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ReadOnlyExternalRuleDialog
            // 
            this.AcceptButton = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ReadOnlyExternalRuleDialog";
            this.ShowExtraButton = true;
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
