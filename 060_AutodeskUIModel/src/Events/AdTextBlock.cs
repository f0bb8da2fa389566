/*
 * Exposes a read-only IsTextTrimmed dependency property that is recomputed on every size change.
 * The text is laid out again without trimming at the control's current width, and it counts as
 * trimmed when that layout is taller than the space the control actually has.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.UIModel.Events
{
    public class AdTextBlock : TextBlock
    {
        /// <summary>
        /// Registered with a default of false. The setter is private, so only the size-change
        /// handler changes it, while bindings and triggers can read it.
        /// </summary>
        public static readonly DependencyProperty IsTextTrimmedProperty =
            DependencyProperty.Register(nameof(IsTextTrimmed), typeof(bool), typeof(AdTextBlock), new PropertyMetadata(default(bool)));

        public AdTextBlock()
        {
            this.SizeChanged += AdTextBlock_SizeChanged;
        }

        private void AdTextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // With trimming turned off nothing can be cut, so the flag is cleared without
            // measuring.
            if (TextTrimming == TextTrimming.None)
            {
                IsTextTrimmed = false;
                return;
            }
            IsTextTrimmed = _CalculateIsTextTrimmed();
        }

        public bool IsTextTrimmed
        {
            get { return (bool)GetValue(IsTextTrimmedProperty); }
            private set { SetValue(IsTextTrimmedProperty, value); }
        }

        private bool _CalculateIsTextTrimmed()
        {
            // Before arrange has run, ActualWidth and ActualHeight are not final, so the previous
            // result is kept.
            if (!IsArrangeValid)
            {
                return IsTextTrimmed;
            }

            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            DpiScale dpiScale = VisualTreeHelper.GetDpi(this);
            double pixelsPerDip = dpiScale.PixelsPerDip;

            FormattedText formattedText = new FormattedText(
              Text,
              Thread.CurrentThread.CurrentCulture,
              FlowDirection,
              typeface,
              FontSize,
              Foreground,
              null,
              TextFormattingMode.Display,
              pixelsPerDip)
            {
                Trimming = TextTrimming.None,
                MaxTextWidth = ActualWidth
            };

            // MaxTextWidth makes the text wrap at the current width, and wrapped lines that need
            // more height than is shown are hidden. For example, two lines of about 16 each give a
            // height near 32, which exceeds an ActualHeight of 16.
            return formattedText.Height > ActualHeight;
        }
    }
}
