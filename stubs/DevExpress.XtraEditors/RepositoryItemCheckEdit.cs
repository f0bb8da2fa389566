// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a check box editor's settings; in a tree list cell a click toggles the value.
namespace DevExpress.XtraEditors.Repository
{
    using System;
    using System.Windows.Forms;

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_caption = "";

        public string Caption
        {
            get => m_caption;
            set { m_caption = value ?? ""; CaptionChanged?.Invoke(this, EventArgs.Empty); }
        }

        internal event EventHandler CaptionChanged;

        /// <summary>The editor is as wide as its caption.</summary>
        public bool AutoWidth { get; set; }

        public event EventHandler CheckedChanged;
        public event MouseEventHandler MouseDown;

        /// <summary>The cell's editor was clicked: the value is toggled by its tree list.</summary>
        public void OnClick(object editor, MouseEventArgs e)
        {
            MouseDown?.Invoke(editor, e);
            CheckedChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
