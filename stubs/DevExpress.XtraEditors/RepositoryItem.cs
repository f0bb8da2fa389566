// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's settings, which a grid or tree list cell uses.
namespace DevExpress.XtraEditors.Repository
{
    using System.ComponentModel;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItem : Component, ISupportInitialize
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
        public bool AutoHeight { get; set; } = true;

        /// <summary>A setting that the editor shows has changed.</summary>
        protected virtual void OnPropertiesChanged()
        {
        }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();

        /// <summary>Keys pressed in an editor made from these settings.</summary>
        public event System.Windows.Forms.KeyEventHandler KeyDown;

        /// <summary>The value of an editor made from these settings is about to change.</summary>
        public event ChangingEventHandler EditValueChanging;

        internal void RaiseKeyDown(object editor, System.Windows.Forms.KeyEventArgs e) => KeyDown?.Invoke(editor, e);

        internal void RaiseEditValueChanging(object editor, ChangingEventArgs e) => EditValueChanging?.Invoke(editor, e);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
