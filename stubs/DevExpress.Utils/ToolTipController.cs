// Stand-in for DevExpress WinForms (DevExpress.Utils): shows the tooltips of the controls it is attached to: for each position it asks its GetActiveObjectInfo handlers what to show, and shows that text with a WinForms tooltip.
namespace DevExpress.Utils
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the tooltip that the GetActiveObjectInfo handlers give for each mouse position through
    /// a WinForms ToolTip, so a super tooltip appears only as the text of its ToString. DevExpress
    /// instead draws its own tooltip window with the super tooltip's title and items.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private Control m_shownOn;
        private object m_shownObject;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public int AutoPopDelay { get => m_toolTip.AutoPopDelay; set => m_toolTip.AutoPopDelay = value; }
        public int InitialDelay { get => m_toolTip.InitialDelay; set => m_toolTip.InitialDelay = value; }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>Draws the tooltips instead of the default text (the WinForms tooltip is then drawn by its owner).</summary>
        public event ToolTipControllerCustomDrawEventHandler CustomDraw
        {
            add
            {
                m_customDraw += value;
                if (!m_toolTip.OwnerDraw)
                {
                    m_toolTip.OwnerDraw = true;
                    m_toolTip.Draw += DrawToolTip;
                }
            }
            remove => m_customDraw -= value;
        }

        private ToolTipControllerCustomDrawEventHandler m_customDraw;

        /// <summary>The fixed tooltip text of a control.</summary>
        public void SetToolTip(Control control, string text) => m_toolTip.SetToolTip(control, text);

        private void DrawToolTip(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            var args = new ToolTipControllerCustomDrawEventArgs(new Drawing.GraphicsCache(e.Graphics), e.Bounds, new ToolTipControllerShowEventArgs(e.ToolTipText, Appearance));
            m_customDraw?.Invoke(this, args);
            if (!args.Handled)
            {
                e.DrawText();
            }
        }

        /// <summary>Starts asking about the control's mouse positions.</summary>
        public void Attach(Control control)
        {
            control.MouseMove += (sender, e) => OnMouseMove(control, e);
            control.MouseLeave += (sender, e) => HideHint();
        }

        public void HideHint()
        {
            if (m_shownOn != null)
            {
                m_toolTip.Hide(m_shownOn);
                m_shownOn = null;
                m_shownObject = null;
            }
        }

        private void OnMouseMove(Control control, MouseEventArgs e)
        {
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, e.Location);
            GetActiveObjectInfo?.Invoke(this, args);
            ToolTipControlInfo info = args.Info;
            if (info == null)
            {
                HideHint();
                return;
            }
            if (m_shownOn == control && Equals(m_shownObject, info.Object))
            {
                return;
            }
            HideHint();
            string text = info.ToolTipType == ToolTipType.SuperTip && info.SuperTip != null ? info.SuperTip.ToString() : info.Text;
            m_toolTip.Show(text ?? "", control, e.X + 12, e.Y + 16, m_toolTip.AutoPopDelay);
            m_shownOn = control;
            m_shownObject = info.Object;
        }
    }
}
