// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's settings, which a grid or tree list cell uses.
namespace DevExpress.XtraEditors.Repository
{
    using System.ComponentModel;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItem : Component
    {
        public string Name { get; set; } = "";
        private bool m_readOnly;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStrip;

        public bool ReadOnly
        {
            get => m_readOnly;
            set { m_readOnly = value; OnPropertiesChanged(); }
        }

        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get => m_contextMenuStrip;
            set { m_contextMenuStrip = value; OnPropertiesChanged(); }
        }

        public BorderStyles BorderStyle { get; set; }
        public bool AllowMouseWheel { get; set; } = true;

        /// <summary>A setting that the editor shows has changed.</summary>
        protected virtual void OnPropertiesChanged()
        {
        }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
    }
}
