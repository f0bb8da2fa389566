// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable push button, here a WinForms button whose focus cue its painter draws.
namespace DevExpress.XtraEditors
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Drawing;
    using DevExpress.XtraEditors.ViewInfo;

    public class SimpleButton : Button, ISupportLookAndFeel
    {
        private BorderStyles m_borderStyle;
        private BaseControlPainter m_painter;

        public SimpleButton()
        {
            SkinColors.Follow(this, LookAndFeel);
            AppearanceHovered.Changed += (sender, e) => FlatAppearance.MouseOverBackColor = AppearanceHovered.BackColor;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>
        /// Ignored in this stub; the DevExpress Light style paints the button flat until the mouse
        /// is over it.
        /// </summary>
        public PaintStyles PaintStyle { get; set; }

        private DevExpress.Utils.ToolTipController m_toolTipController;

        public DevExpress.Utils.ToolTipController ToolTipController
        {
            get => m_toolTipController;
            set
            {
                m_toolTipController = value;
                value?.Attach(this);
            }
        }

        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();

        /// <summary>
        /// The image is kept but never drawn here; the DevExpress button shows it at
        /// ImageOptions.Location.
        /// </summary>
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

        public BorderStyles ButtonStyle
        {
            get => m_borderStyle;
            set
            {
                m_borderStyle = value;
                FlatStyle = value == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = value == BorderStyles.NoBorder ? 0 : 1;
            }
        }

        public BorderStyles BorderStyle
        {
            get => ButtonStyle;
            set => ButtonStyle = value;
        }

        public bool AllowFocus
        {
            get => GetStyle(ControlStyles.Selectable);
            set => SetStyle(ControlStyles.Selectable, value);
        }

        protected virtual BaseControlPainter CreatePainter() => new BaseButtonPainter();

        // The painter draws the focus cue instead of WinForms.
        protected override bool ShowFocusCues => false;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_painter ??= CreatePainter();
            var viewInfo = new BaseButtonViewInfo { Focused = Focused };
            m_painter.Draw(new ControlGraphicsInfoArgs(viewInfo, e.Graphics, ClientRectangle));
        }
    }
}
