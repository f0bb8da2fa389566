// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a text editor with buttons at its right, each a small WinForms button.
namespace DevExpress.XtraEditors
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    public class ButtonEdit : TextEdit
    {
        private readonly List<Button> m_buttons = new List<Button>();

        public ButtonEdit()
        {
            Properties.Changed += (sender, e) => LayoutButtons();
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();

        protected override Rectangle ButtonsArea => new Rectangle(0, 0, Properties.Buttons.Count(b => b.Visible) * ButtonWidth, Height);

        private int ButtonWidth => Height;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutButtons();
        }

        protected virtual void OnButtonClick(EditorButton button) => button.PerformClick();

        private bool m_layingOut;

        private void LayoutButtons()
        {
            // Adding and removing the buttons lays the editor out again.
            if (m_layingOut)
            {
                return;
            }
            m_layingOut = true;
            SuspendLayout();
            Button[] old = m_buttons.ToArray();
            m_buttons.Clear();
            foreach (Button shown in old)
            {
                Controls.Remove(shown);
                shown.Dispose();
            }
            int right = Width;
            // Each visible editor button becomes a child WinForms button, captioned x, v or ... by
            // its kind and placed from the right edge leftward, while DevExpress draws an editor's
            // buttons itself inside the editor.
            foreach (EditorButton editorButton in Properties.Buttons.Where(b => b.Visible).Reverse())
            {
                right -= ButtonWidth;
                var shown = new Button
                {
                    Bounds = new Rectangle(right, 0, ButtonWidth, Height),
                    Text = editorButton.Kind == ButtonPredefines.Delete ? "x" : editorButton.Kind == ButtonPredefines.Combo ? "v" : "...",
                    FlatStyle = FlatStyle.Flat,
                    TabStop = false,
                };
                shown.FlatAppearance.BorderSize = 0;
                shown.Click += (sender, e) => OnButtonClick(editorButton);
                m_buttons.Add(shown);
                Controls.Add(shown);
            }
            ResumeLayout(false);
            m_layingOut = false;
        }
    }
}
