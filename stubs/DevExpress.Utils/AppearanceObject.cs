// Stand-in for DevExpress WinForms (DevExpress.Utils): colours, font and text options of a painted element.
namespace DevExpress.Utils
{
    using System;
    using System.Drawing;

    public class AppearanceObject
    {
        private Color m_backColor = Color.Empty;

        public Color BackColor
        {
            get => m_backColor;
            set { m_backColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Color ForeColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public Font Font { get; set; } = DefaultFont;

        /// <summary>The font of every appearance that sets none (the controls' default font unless set).</summary>
        public static Font DefaultFont { get; set; } = System.Windows.Forms.Control.DefaultFont;

        /// <summary>A style added to the font where it is drawn (strikeout, bold...).</summary>
        public FontStyle FontStyleDelta { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public event EventHandler Changed;

        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            if (Options.UseTextOptions)
            {
                format.LineAlignment = TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far
                    : TextOptions.VAlignment == VertAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            }
            return format;
        }
    }
}
