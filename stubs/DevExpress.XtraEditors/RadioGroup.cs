// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a group of radio buttons, one for each item of its settings (in columns when set); the selected one's index and value.
namespace DevExpress.XtraEditors
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;

    public class RadioGroup : TableLayoutPanel
    {
        private int m_selectedIndex = -1;

        public RadioGroup()
        {
            Properties.Items.Changed += (sender, e) => CreateButtons();
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        public bool AutoSizeInLayoutControl { get => AutoSize; set => AutoSize = value; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get => m_selectedIndex;
            set
            {
                if (value == m_selectedIndex)
                {
                    return;
                }
                m_selectedIndex = value;
                RadioButton[] buttons = Controls.OfType<RadioButton>().ToArray();
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].Checked = i == value;
                }
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                Properties.OnSelectedIndexChanged(this);
            }
        }

        public object EditValue
        {
            get => m_selectedIndex >= 0 && m_selectedIndex < Properties.Items.Count ? Properties.Items[m_selectedIndex].Value : null;
            set => SelectedIndex = Properties.Items.ToList().FindIndex(item => Equals(item.Value, value));
        }

        protected override AccessibleObject CreateAccessibilityInstance() => new DevExpress.Accessibility.RoleAccessible(this, AccessibleRole.List);

        private void CreateButtons()
        {
            Controls.Clear();
            // The settings' ItemsLayout, ItemVertAlignment and Padding are not used in this stub;
            // DevExpress lays out the items by them.
            ColumnCount = Math.Max(1, Properties.Columns);
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true, Checked = i == m_selectedIndex };
                button.CheckedChanged += (sender, e) =>
                {
                    if (button.Checked)
                    {
                        SelectedIndex = index;
                    }
                };
                Controls.Add(button);
            }
        }
    }
}
