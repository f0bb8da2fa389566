// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable text editor: a bordered control around a WinForms text box (its mask box).
namespace DevExpress.XtraEditors
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;

    public class TextEdit : Control, ISupportLookAndFeel, System.ComponentModel.ISupportInitialize
    {
        private BorderStyles m_borderStyle;
        private object m_editValue = "";
        private bool m_settingText;

        public TextEdit()
        {
            MaskBox = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None };
            Controls.Add(MaskBox);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Size = new Size(100, 20);
            SkinColors.Follow(this, LookAndFeel, window: true);
            MaskBox.TextChanged += (sender, e) =>
            {
                if (!m_settingText)
                {
                    EditValue = MaskBox.Text;
                }
            };
            MaskBox.GotFocus += (sender, e) => Invalidate();
            MaskBox.LostFocus += (sender, e) => Invalidate();
            Properties.Changed += (sender, e) =>
            {
                LayoutMaskBox();
                MaskBox.ReadOnly = Properties.ReadOnly;
                MaskBox.ContextMenuStrip = Properties.ContextMenuStrip;
            };
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public TextBox MaskBox { get; }

        public virtual RepositoryItemTextEdit Properties => PropertiesCore ??= CreateProperties();

        private RepositoryItemTextEdit PropertiesCore { get; set; }

        protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();

        public bool IsEditorActive => MaskBox.Focused;

        public int SelectionStart { get => MaskBox.SelectionStart; set => MaskBox.SelectionStart = value; }
        public int SelectionLength { get => MaskBox.SelectionLength; set => MaskBox.SelectionLength = value; }
        public void ScrollToCaret() => MaskBox.ScrollToCaret();

        /// <summary>The editor's tooltip text.</summary>
        public string ToolTip
        {
            get => m_toolTip.GetToolTip(MaskBox);
            set => m_toolTip.SetToolTip(MaskBox, value);
        }

        private readonly ToolTip m_toolTip = new ToolTip();

        public new BorderStyles BorderStyle
        {
            get => m_borderStyle;
            set { m_borderStyle = value; LayoutMaskBox(); Invalidate(); }
        }

        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;

        /// <summary>The value; a change that a handler of EditValueChanging cancels keeps the old value (and text).</summary>
        public object EditValue
        {
            get => m_editValue;
            set
            {
                if (Equals(value, m_editValue))
                {
                    return;
                }
                var changing = new ChangingEventArgs(m_editValue, value);
                EditValueChanging?.Invoke(this, changing);
                if (!changing.Cancel)
                {
                    m_editValue = changing.NewValue;
                    IsModified = true;
                }
                ShowText(Convert.ToString(m_editValue));
                if (!changing.Cancel)
                {
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Whether the value changed since the editor was shown (or the flag was cleared).</summary>
        public bool IsModified { get; set; }

        public void SelectAll() => MaskBox.SelectAll();

        public override string Text
        {
            get => MaskBox.Text;
            set => EditValue = value ?? "";
        }

        public BaseEditViewInfo GetViewInfo() => CreateViewInfo();

        protected virtual BaseEditViewInfo CreateViewInfo() => new BaseEditViewInfo(this);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutMaskBox();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            MaskBox.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            MaskBox.ForeColor = ForeColor;
        }

        /// <summary>
        /// This draws only a one-pixel rectangle in Appearance.BorderColor, or ControlDark when
        /// that is empty, where DevExpress paints a skinned border. So every BorderStyles value
        /// except NoBorder looks the same here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_borderStyle != BorderStyles.NoBorder)
            {
                Color border = Properties.Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Properties.Appearance.BorderColor;
                using var pen = new Pen(border);
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            base.OnPaint(e);
        }

        private void ShowText(string text)
        {
            if (MaskBox.Text == text)
            {
                return;
            }
            m_settingText = true;
            try
            {
                MaskBox.Text = text;
            }
            finally
            {
                m_settingText = false;
            }
        }

        protected virtual Rectangle ButtonsArea => Rectangle.Empty;

        private void LayoutMaskBox()
        {
            int border = m_borderStyle == BorderStyles.NoBorder ? 0 : 1;
            Padding padding = Properties.MaskBoxPadding;
            Rectangle area = Rectangle.Inflate(new Rectangle(Point.Empty, Size), -border, -border);
            area = new Rectangle(area.X + padding.Left, area.Y + padding.Top, area.Width - padding.Horizontal - ButtonsArea.Width, area.Height - padding.Vertical);
            MaskBox.Bounds = area;
        }

        // The designer's initialization brackets: nothing waits for them here.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
