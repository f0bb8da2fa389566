// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a text editor's settings.
namespace DevExpress.XtraEditors.Repository
{
    using System;
    using System.Windows.Forms;
    using DevExpress.Utils;

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private Padding m_maskBoxPadding;
        private string m_nullValuePrompt = "";

        /// <summary>
        /// Never drawn here; DevExpress shows it when empty.
        /// </summary>
        public string NullValuePrompt
        {
            get => m_nullValuePrompt;
            set { m_nullValuePrompt = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Padding MaskBoxPadding
        {
            get => m_maskBoxPadding;
            set { m_maskBoxPadding = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        internal event EventHandler Changed;

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        protected override void OnPropertiesChanged() => OnChanged();
    }
}
