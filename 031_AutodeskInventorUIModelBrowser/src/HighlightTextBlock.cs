/*
 * A TextBlock whose content is rebuilt as inline runs whenever Text or HighlightPosition changes.
 * Each row of the position table is an inclusive [head, tail] character range. Those ranges become
 * runs painted with one shared gradient brush, and the text between them becomes plain runs.
 * Overlapping or out-of-range rows are clipped so that each character is emitted once, in order.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Autodesk.Inventor.UIModel.Browser
{
    public class HighlightTextBlock : TextBlock
    {
        /// <summary>
        /// This Text hides TextBlock.Text. What is displayed comes only from the Inlines that
        /// ApplyHighlight builds.
        /// </summary>
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty HighlightPositionProperty;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TwoDimArray HighlightPosition
        {
            get { return (TwoDimArray)GetValue(HighlightPositionProperty); }
            set { SetValue(HighlightPositionProperty, value); }
        }

        /// <summary>
        /// Both dependency properties use this callback, so a change to either one triggers a full
        /// rebuild.
        /// </summary>
        private static void UpdateHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HighlightTextBlock.ApplyHighlight(d as HighlightTextBlock);
        }

        private static Color _HighlightColor;
        private static Brush _HighlightBrush;

        private static void ApplyHighlight(HighlightTextBlock tb)
        {
            // Clearing first makes every rebuild start from an empty inline list.
            tb.Inlines.Clear();

            string name = tb.Text;

            int nStrLen = name.Length;

            if (nStrLen == 0)
                return;

            // With no ranges, the whole text is added as a single plain run.
            if (tb.HighlightPosition == null || tb.HighlightPosition.Value == null || tb.HighlightPosition.Value.Length == 0)
            {
                tb.Inlines.Add(name);
                return;
            }

            var hpos = tb.HighlightPosition.Value;

            int len1 = hpos.GetLength(0);

            int h, t;

            // tempIndex is the index of the last character already emitted; -1 means nothing has
            // been emitted yet.
            int tempIndex = -1;

            // Example: Text "abcdef" with rows {1,2},{2,4}. Row one emits plain "a" and
            // highlighted "bc", leaving tempIndex at 2. Row two's head is clipped to 3 and it
            // emits highlighted "de", leaving tempIndex at 4. The tail step then adds plain "f".
            for (int i = 0; i < len1; i++)
            {
                h = hpos[i, 0];
                t = hpos[i, 1];

                // Rows whose tail does not reach past the emitted text are skipped entirely. The
                // head is moved to just after the emitted text, and the tail is clipped to the
                // last character.
                if (t > tempIndex)
                {
                    if (h < tempIndex + 1)
                    {
                        h = tempIndex + 1;
                    }

                    if (t > (nStrLen - 1))
                    {
                        t = nStrLen - 1;
                    }

                    if (h <= t)
                    {
                        // Adds the unhighlighted gap between the previous range and this one.
                        if (h > tempIndex + 1)
                        {
                            tb.Inlines.Add(name.Substring(tempIndex + 1, h - tempIndex - 1));
                        }

                        tb.Inlines.Add(new Run(name.Substring(h, t - h + 1)) { Background = _HighlightBrush });
                        tempIndex = t;
                    }

                    // Stops early once the last character is covered.
                    if (tempIndex == nStrLen - 1)
                    {
                        break;
                    }
                }
            }

            // tempIndex never exceeds nStrLen - 1 at this point, so this step always runs. When
            // every character is already covered, it adds an empty string.
            if (tempIndex < nStrLen)
            {
                tb.Inlines.Add(name.Substring(tempIndex + 1));
            }
        }

        static HighlightTextBlock()
        {
            TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(HighlightTextBlock),
            new FrameworkPropertyMetadata(
                string.Empty,
                FrameworkPropertyMetadataOptions.AffectsRender,
                UpdateHighlighting));

            HighlightPositionProperty = DependencyProperty.Register(
            "HighlightPosition",
            typeof(TwoDimArray),
            typeof(HighlightTextBlock),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsRender,
                UpdateHighlighting));

            // The highlight colour and brush are static, so all instances share one brush.
            _HighlightColor = Color.FromRgb(0, 148, 255);

            var colorStops = new GradientStopCollection();
            colorStops.Add(new GradientStop(_HighlightColor, 1.0));
            colorStops.Add(new GradientStop(_HighlightColor, 0.88));
            // The stops at 0.87 and 0.88 form a hard edge. Below it, default(Color) is fully
            // transparent.
            colorStops.Add(new GradientStop(default(Color), 0.87));
            colorStops.Add(new GradientStop(default(Color), 0.00));
            // At an angle of 90 the gradient runs from top to bottom, so only the bottom 12% of
            // each highlighted run gets the coloured bar.
            _HighlightBrush = new LinearGradientBrush(colorStops, 90.0);
        }
    }
}
