// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item of a bar: caption, image, hint and click; on a bar it is a WinForms tool strip button.
namespace DevExpress.XtraBars
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class BarItem : Component
    {
        private string m_caption = "";
        private Image m_glyph;
        private string m_hint = "";

        public int Id { get; set; }
        public string Name { get; set; } = "";
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        public string Caption
        {
            get => m_caption;
            set { m_caption = value ?? ""; Update(); }
        }

        public string Hint
        {
            get => m_hint;
            set { m_hint = value ?? ""; Update(); }
        }

        public Image Glyph
        {
            get => m_glyph;
            set { m_glyph = value; Update(); }
        }

        public event ItemClickEventHandler ItemClick;

        internal ToolStripButton Button { get; private set; }

        internal ToolStripItem CreateToolStripItem()
        {
            Button = new ToolStripButton { Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left };
            Button.Click += (sender, e) => OnClick();
            Update();
            return Button;
        }

        protected virtual void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));

        protected virtual void Update()
        {
            if (Button != null)
            {
                Button.Image = m_glyph;
                Button.Text = m_caption;
                Button.DisplayStyle = m_glyph != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                Button.ToolTipText = m_hint.Length > 0 ? m_hint : m_caption;
            }
        }
    }
}
