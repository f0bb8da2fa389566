// Stand-in for the ribbon control library: an item of a ribbon, toolbar or menu, with its id, texts and state; images and tooltips are kept as given, not drawn.
using System.Windows.Media;

namespace Autodesk.Windows
{
    public class RibbonItem
    {
        // Images are kept as objects, so that the item model names no WPF type in its fields and loads under mono.
        private object m_image;
        private object m_largeImage;

        public string Id { get; set; }

        public string Text { get; set; }

        /// <summary>The item's own persistence cookie, when it was given one.</summary>
        public string Cookie { get; set; }

        public ImageSource Image
        {
            get { return (ImageSource)m_image; }
            set { m_image = value; }
        }

        public ImageSource LargeImage
        {
            get { return (ImageSource)m_largeImage; }
            set { m_largeImage = value; }
        }

        public string Name { get; set; }

        /// <summary>The name that UI automation sees: the text unless one is set.</summary>
        public string AutomationName
        {
            get { return m_automationName ?? Text; }
            set { m_automationName = value; }
        }

        private string m_automationName;

        public string Description { get; set; }

        /// <summary>The text shown instead of Text, when set.</summary>
        public string TextOverride { get; set; }

        public string KeyTip { get; set; }

        public string HelpTopic { get; set; }

        public object ToolTipResolver => ToolTip;

        public double Width { get; set; } = double.NaN;

        public double MinWidth { get; set; }

        public bool IsSeparator()
        {
            return this is RibbonSeparator;
        }

        /// <summary>Takes the other item's id, texts, images, tooltip and state.</summary>
        public virtual void CopyFrom(RibbonItem other)
        {
            Id = other.Id;
            Text = other.Text;
            Name = other.Name;
            Description = other.Description;
            TextOverride = other.TextOverride;
            KeyTip = other.KeyTip;
            HelpTopic = other.HelpTopic;
            Cookie = other.Cookie;
            m_image = other.m_image;
            m_largeImage = other.m_largeImage;
            ToolTip = other.ToolTip;
            IsVisible = other.IsVisible;
            IsEnabled = other.IsEnabled;
            ShowImage = other.ShowImage;
            ShowText = other.ShowText;
            Size = other.Size;
            Width = other.Width;
            MinWidth = other.MinWidth;
        }

        /// <summary>A new item of the same kind with this item's properties.</summary>
        public virtual RibbonItem Clone()
        {
            var copy = (RibbonItem)System.Activator.CreateInstance(GetType());
            copy.CopyFrom(this);
            return copy;
        }

        public object ToolTip { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        public bool ShowImage { get; set; } = true;

        public bool ShowText { get; set; } = true;

        public RibbonItemSize Size { get; set; }

        public bool Highlight { get; set; }

        public bool IsToolTipEnabled { get; set; } = true;
    }
}
