/*
 * Modal dialog with one check box, checked by default, whose state callers read through
 * IsCheckedDeleteItems after the dialog closes. The accept and cancel buttons are both unset and
 * the cancel button is hidden.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;

namespace iLogic
{
    internal class ManagedGroupsRuleDeleteDialog : CommonModalDialog
    {

        //Form overrides dispose to clean up the component list.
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
        private CheckBox checkBoxDeleteItems;

        internal ManagedGroupsRuleDeleteDialog()
        {
            InitializeComponent();
        }

        internal bool IsCheckedDeleteItems()
        {
            return checkBoxDeleteItems.Checked;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManagedGroupsRuleDeleteDialog));
            this.checkBoxDeleteItems = new CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxDeleteItems
            // 
            resources.ApplyResources(this.checkBoxDeleteItems, "checkBoxDeleteItems");
            this.checkBoxDeleteItems.Checked = true;
            this.checkBoxDeleteItems.CheckState = CheckState.Checked;
            this.checkBoxDeleteItems.Name = "checkBoxDeleteItems";
            this.checkBoxDeleteItems.UseVisualStyleBackColor = true;
            // 
            // ManagedGroupsRuleDeleteDialog
            // 
            this.AcceptButton = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = null;
            this.Controls.Add(this.checkBoxDeleteItems);
            this.Name = "ManagedGroupsRuleDeleteDialog";
            this.ShowCancelButton = false;
            this.SupportOldTheme = true;
            this.Controls.SetChildIndex(this.checkBoxDeleteItems, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
