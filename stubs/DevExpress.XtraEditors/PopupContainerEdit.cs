// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor whose button drops down a popup container control; closing the popup
// asks the settings' QueryResultValue handlers for the new value.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;

    public class PopupContainerEdit : ButtonEdit
    {
        private ToolStripDropDown m_dropDown;

        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemPopupContainerEdit();

        protected override void OnButtonClick(DevExpress.XtraEditors.Controls.EditorButton button) => ShowPopup();

        public void ShowPopup()
        {
            PopupContainerControl panel = Properties.PopupControl;
            if (panel == null || m_dropDown != null)
            {
                return;
            }
            panel.OwnerEdit = this;
            panel.Parent?.Controls.Remove(panel);
            panel.Visible = true;
            // With AutoClose off, only ClosePopup closes the drop-down in this stub; a DevExpress
            // popup also closes on a click outside it.
            m_dropDown = new ToolStripDropDown { AutoClose = false };
            m_dropDown.Items.Add(new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size });
            m_dropDown.Show(this, 0, Height);
        }

        public void ClosePopup()
        {
            if (m_dropDown == null)
            {
                return;
            }
            PopupContainerControl panel = Properties.PopupControl;
            m_dropDown.Close();
            m_dropDown = null;
            EditValue = Properties.RaiseQueryResultValue(this, EditValue);
            panel.OwnerEdit = null;
        }
    }
}
