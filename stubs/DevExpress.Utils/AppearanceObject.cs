// Stand-in for DevExpress WinForms (DevExpress.Utils): colours, font and text options of a painted element.
namespace DevExpress.Utils
{
    using System;
    using System.Drawing;

    public class AppearanceObject
    {
        private Color m_backColor = Color.Empty;

        public AppearanceObject()
        {
        }

        public AppearanceObject(string name)
        {
            Name = name;
        }

        /// <summary>The name of a style the appearance stands for.</summary>
        public string Name { get; set; } = "";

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

        /// <summary>Takes the colours, font and options of another appearance (its name stays).</summary>
        public void Assign(AppearanceObject source)
        {
            BackColor = source.BackColor;
            ForeColor = source.ForeColor;
            BorderColor = source.BorderColor;
            Font = source.Font;
            Options.UseBackColor = source.Options.UseBackColor;
            Options.UseForeColor = source.Options.UseForeColor;
            Options.UseFont = source.Options.UseFont;
            Options.UseTextOptions = source.Options.UseTextOptions;
            TextOptions.HAlignment = source.TextOptions.HAlignment;
            TextOptions.VAlignment = source.TextOptions.VAlignment;
        }

        public void AssignInternal(AppearanceObject source) => Assign(source);

        public void DrawBackground(Graphics graphics, DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds)
        {
            using var brush = new SolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor);
            graphics.FillRectangle(brush, bounds);
        }

        public void DrawString(DevExpress.Utils.Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            System.Windows.Forms.TextRenderer.DrawText(cache.Graphics, text, Font, bounds, ForeColor.IsEmpty ? SystemColors.InfoText : ForeColor,
                System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.WordBreak);
        }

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
