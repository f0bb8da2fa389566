// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a button inside an editor.
namespace DevExpress.XtraEditors.Controls
{
    using System;

    public class EditorButton
    {
        private bool m_visible = true;

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        /// <summary>
        /// Read-only here; settable in DevExpress.
        /// </summary>
        public ButtonPredefines Kind { get; }

        public bool Visible
        {
            get => m_visible;
            set { m_visible = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler Click;

        internal event EventHandler Changed;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}
