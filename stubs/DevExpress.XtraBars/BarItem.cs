// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item of a bar: caption, image, hint, state and click; on a bar it is a WinForms tool strip
// button, in a popup menu a menu item.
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

        private bool m_enabled = true;
        private BarItemVisibility m_visibility;
        private int m_imageIndex = -1;

        public bool Enabled
        {
            get => m_enabled;
            set { m_enabled = value; Update(); }
        }

        public BarItemVisibility Visibility
        {
            get => m_visibility;
            set { m_visibility = value; Update(); }
        }

        /// <summary>The item's image in its manager's images (when it has no glyph).</summary>
        public int ImageIndex
        {
            get => m_imageIndex;
            set { m_imageIndex = value; Update(); }
        }

        public BarItemEventFireMode ItemClickFireMode { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }

        /// <summary>The manager of the bar or menu that shows the item.</summary>
        public BarManager Manager { get; internal set; }

        /// <summary>Clicks the item as the user does: the manager hears of the press, then the item's handlers run.</summary>
        public void PerformClick() => OnClick();

        internal Image ShownImage => m_glyph ?? (Manager?.Images is ImageList images && m_imageIndex >= 0 && m_imageIndex < images.Images.Count ? images.Images[m_imageIndex] : null);

        /// <summary>The item in a popup menu, made each time the menu is shown.</summary>
        internal virtual ToolStripItem CreateMenuItem()
        {
            var entry = new ToolStripMenuItem(m_caption, ShownImage) { Enabled = m_enabled, Visible = m_visibility != BarItemVisibility.Never };
            entry.Click += (sender, e) => OnClick();
            return entry;
        }

        internal ToolStripButton Button { get; private set; }

        internal virtual ToolStripItem CreateToolStripItem()
        {
            Button = new ToolStripButton { Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left };
            Button.Click += (sender, e) => OnClick();
            Update();
            return Button;
        }

        protected virtual void OnClick()
        {
            Manager?.RaiseItemPress(this);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        protected virtual void Update()
        {
            if (Button != null)
            {
                Button.Image = ShownImage;
                Button.Text = m_caption;
                Button.DisplayStyle = Button.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                Button.Enabled = m_enabled;
                Button.Visible = m_visibility != BarItemVisibility.Never;
                Button.ToolTipText = m_hint.Length > 0 ? m_hint : m_caption;
            }
        }
    }
}
