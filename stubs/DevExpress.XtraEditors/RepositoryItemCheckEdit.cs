// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a check box editor's settings; in a tree list cell a click toggles the value.
namespace DevExpress.XtraEditors.Repository
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class RepositoryItemCheckEdit : RepositoryItem, ISupportInitialize
    {
        public string Caption { get; set; } = "";

        public event EventHandler CheckedChanged;
        public event MouseEventHandler MouseDown;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The cell's editor was clicked: the value is toggled by its tree list.</summary>
        public void OnClick(object editor, MouseEventArgs e)
        {
            MouseDown?.Invoke(editor, e);
            CheckedChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
