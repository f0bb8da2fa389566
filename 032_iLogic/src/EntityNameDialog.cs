/*
 * Modal dialog that asks for a name for a selected entity of an Inventor document. The constructor
 * wraps the document's entity name list and the entity in an EntityNaming, and when the dialog is
 * shown the text box is filled with that object's suggested name. Each text change and each
 * Validating event pass the text to CheckName, which sets or clears an ErrorProvider message.
 * Validating also holds focus in the field while the name is rejected. Callers read the result
 * through EntityName.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Microsoft.VisualBasic.CompilerServices;
using iLogic.EntityNameStorage;
using System.Globalization;

namespace iLogic
{

    [PersistWindowState]
    [DesignerGenerated()]
    internal class EntityNameDialog : CommonModalDialog
    {

        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private IContainer components;
        internal Autodesk.iLogic.CommonUI.UI.CommonTextEdit TextEntityName;
        internal ErrorProvider ErrorProvider1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label Label1;

        private readonly EntityNaming m_naming;
        /// <summary>
        /// Result of the last check. It starts true so the field counts as valid before any text
        /// has been checked.
        /// </summary>
        private bool m_nameOK;

        internal EntityNameDialog(Inventor.Document doc, object selectedEntity) 
        {
            InitializeComponent();
            base.Tag = "EntityNameDialog";
            Text = My.Resources.StringsA1.EntityName;
            m_nameOK = true;

            m_naming = new EntityNaming(new EntityNameListAttributeSet(doc), selectedEntity);
            TheHelpButton.HelpTopic = "ILOGIC_ENTITY_NAME.htm";
        }

        internal string EntityName
        {
            // The name is trimmed here, while CheckName receives the text untrimmed.
            get { return TextEntityName.Text.Trim(); }
        }

        protected override void OnShown(System.EventArgs e)
        {
            // Setting the text raises TextChanged, so the suggested name is checked straight away.
            TextEntityName.Text = m_naming.AutoName();
            TextEntityName.SelectionLength = TextEntityName.Text.Length;
            base.OnShown(e);
        }

        private void ValidateNameField()
        {
            m_nameOK = m_naming.CheckName(TextEntityName.Text);

            if (!m_nameOK)
            {
                string errMsg = string.Format(CultureInfo.CurrentCulture, 
                    My.Resources.ExceptionMsgs.NameIsAlreadyBeingUsedInTheiLogicTree, TextEntityName.Text);
                this.ErrorProvider1.SetError(TextEntityName, errMsg);
            }
            else
            {
                this.ErrorProvider1.SetError(TextEntityName, string.Empty);
            }
        }

        private void TextGroupName_Validating(object sender, CancelEventArgs e)
        {
            ValidateNameField();
            // Cancelling keeps focus in the field for as long as CheckName rejects the name.
            if (!m_nameOK) 
                e.Cancel = true;
        }

        private void TextGroupName_TextChanged(System.Object sender, System.EventArgs e)
        {
            ValidateNameField();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // F1 opens help only while the help button is shown; otherwise the key falls through
            // to the base handling.
            if (keyData == System.Windows.Forms.Keys.F1 && ShowHelpButton)
            {
                TheHelpButton.PerformClick();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EntityNameDialog));
            this.Label1 = new Label();
            this.TextEntityName = new Autodesk.iLogic.CommonUI.UI.CommonTextEdit();
            this.ErrorProvider1 = new ErrorProvider(this.components);
            this.tableLayoutPanel2 = new TableLayoutPanel();
            ((ISupportInitialize)this.TextEntityName.Properties).BeginInit();
            ((ISupportInitialize)this.ErrorProvider1).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // TextEntityName
            // 
            resources.ApplyResources(this.TextEntityName, "TextEntityName");
            this.TextEntityName.Name = "TextEntityName";
            this.TextEntityName.TextChanged += new EventHandler(this.TextGroupName_TextChanged);
            this.TextEntityName.Validating += new CancelEventHandler(this.TextGroupName_Validating);
            // 
            // ErrorProvider1
            // 
            this.ErrorProvider1.ContainerControl = this;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.TextEntityName, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Label1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // EntityNameDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "EntityNameDialog";
            this.ShowHelpButton = true;
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((ISupportInitialize)this.TextEntityName.Properties).EndInit();
            ((ISupportInitialize)this.ErrorProvider1).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
