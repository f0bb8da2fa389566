/*
 * Links a range slider to two text boxes through bindable LowValue and HighValue properties, with
 * optional quadratic scaling between slider position and value. Typing in either box parses both
 * boxes into the two properties. Moving the slider converts its selection ends through ApplyScale
 * into the properties. Each property change writes formatted text back to its box and a slider
 * position through ReverseScale. The internalChange flag is set while a handler writes the
 * properties, so the text and slider updates those writes cause don't call the handlers again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for TrackBarTextBoxRangeWpf.xaml
    /// </summary>
    public partial class TrackBarTextBoxRangeWpf
    {
        /// <summary>
        /// All seven properties bind two-way by default, so values written by the control flow back
        /// to bound sources without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty HighLimitProperty = DependencyProperty.Register(
            "HighLimit",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHighLimitChanged));

        public static readonly DependencyProperty LowLimitProperty = DependencyProperty.Register(
            "LowLimit",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowLimitChanged));

        public static readonly DependencyProperty LowValueProperty = DependencyProperty.Register(
            "LowValue",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowValueChanged));

        public static readonly DependencyProperty HighValueProperty = DependencyProperty.Register(
            "HighValue",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHighValueChanged));

        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(
            "TickFrequency",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTickFrequencyChanged));

        /// <summary>
        /// A default of 1 for both scales means no scaling; see HasScale.
        /// </summary>
        public static readonly DependencyProperty HighScaleProperty = DependencyProperty.Register(
            "HighScale",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHighScaleChanged));

        public static readonly DependencyProperty LowScaleProperty = DependencyProperty.Register(
            "LowScale",
            typeof(double),
            typeof(TrackBarTextBoxRangeWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowScaleChanged));

        /// <summary>
        /// True while a handler is writing HighValue and LowValue; all three handlers do nothing
        /// while it is set.
        /// </summary>
        private bool internalChange;

        public TrackBarTextBoxRangeWpf()
        {
            this.InitializeComponent();
            // Set before the event handlers are attached. Because -1 differs from the default 0,
            // the change callbacks run and fill both text boxes and the slider, and those writes
            // can't reach the handlers yet.
            HighValue = -1;
            LowValue = -1;
            this.trackBarTextBoxRange.EditValueChanged += TrackBarValueChanged;
            this.textBoxHighValue.TextChanged += TextBoxHighValueChanged;
            this.textBoxLowValue.TextChanged += TextBoxLowValueChanged;
        }

        private void TextBoxLowValueChanged(object sender, TextChangedEventArgs e)
        {
            if (!internalChange)
            { 
                internalChange = true;
                try
                {
                    HighValue = Convert.ToDouble(this.textBoxHighValue.Text);
                    LowValue = Convert.ToDouble(this.textBoxLowValue.Text);
                }
                catch
                {
                    // ignored
                }

                // Reached on success or failure, because the catch swallows every exception.
                internalChange = false;
            }
        }

        private void TextBoxHighValueChanged(object sender, TextChangedEventArgs e)
        {
            if (!internalChange)
            {
                internalChange = true;
                try
                {
                    HighValue = Convert.ToDouble(this.textBoxHighValue.Text);
                    LowValue = Convert.ToDouble(this.textBoxLowValue.Text);
                }
                catch
                {
                    // ignored
                }

                internalChange = false;
            }
        }

        public double HighLimit
        {
            get { return (double)GetValue(HighLimitProperty); }
            set { SetValue(HighLimitProperty, value); }
        }

        private static void OnHighLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxRangeWpf control = (TrackBarTextBoxRangeWpf)d;
            double highLimit = (double)e.NewValue;
            // Only the slider range changes; values already set are neither clamped nor rescaled.
            control.trackBarTextBoxRange.Maximum = highLimit;
        }

        public double LowLimit
        {
            get { return (double)GetValue(LowLimitProperty); }
            set { SetValue(LowLimitProperty, value); }
        }

        private static void OnLowLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxRangeWpf control = (TrackBarTextBoxRangeWpf)d;
            double lowLimit = (double)e.NewValue;
            control.trackBarTextBoxRange.Minimum = lowLimit;
        }

        public double LowValue
        {
            get { return (double)GetValue(LowValueProperty); }
            set { SetValue(LowValueProperty, value); }
        }

        private static void OnLowValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxRangeWpf control = (TrackBarTextBoxRangeWpf)d;
            double lowValue = (double)e.NewValue;
            // G7 keeps seven significant digits, so 12.3456789 shows as 12.34568.
            control.textBoxLowValue.Text = lowValue.ToString("G7", CultureInfo.CurrentCulture);
            // ReverseScale returns an offset from LowLimit, hence the addition. Without scaling,
            // the value is used directly as a slider position.
            control.trackBarTextBoxRange.SelectionStart = control.HasScale() ? control.ReverseScale(lowValue) + control.LowLimit : lowValue;
        }

        public double HighValue
        {
            get { return (double)GetValue(HighValueProperty); }
            set { SetValue(HighValueProperty, value); }
        }

        private static void OnHighValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxRangeWpf control = (TrackBarTextBoxRangeWpf)d;
            double highValue = (double)e.NewValue;
            control.textBoxHighValue.Text = highValue.ToString("G7", CultureInfo.CurrentCulture);
            control.trackBarTextBoxRange.SelectionEnd = control.HasScale() ? control.ReverseScale(highValue) + control.LowLimit : highValue;
        }

        public double TickFrequency
        {
            get { return (double)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        private static void OnTickFrequencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxRangeWpf control = (TrackBarTextBoxRangeWpf)d;
            double tickFrequency = (double)e.NewValue;
            control.trackBarTextBoxRange.TickFrequency = tickFrequency;
        }

        public double HighScale
        {
            get { return (double)GetValue(HighScaleProperty); }
            set { SetValue(HighScaleProperty, value); }
        }

        /// <summary>
        /// Empty: a new scale doesn't move the slider or change the values; it takes effect at the
        /// next value, text or slider change.
        /// </summary>
        private static void OnHighScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public double LowScale
        {
            get { return (double)GetValue(LowScaleProperty); }
            set { SetValue(LowScaleProperty, value); }
        }

        private static void OnLowScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void TrackBarValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!internalChange)
            {
                internalChange = true;
                // Without scaling, the selection ends are the values; with scaling, each end is
                // mapped through ApplyScale. HighValue is written first, and the text and slider
                // updates from each write are ignored by the handlers because internalChange is
                // set.
                double high = this.HasScale() ? this.ApplyScale(this.trackBarTextBoxRange.SelectionEnd) : this.trackBarTextBoxRange.SelectionEnd;
                double low = this.HasScale() ? this.ApplyScale(this.trackBarTextBoxRange.SelectionStart) : this.trackBarTextBoxRange.SelectionStart;
                this.HighValue = high;
                this.LowValue = low;
                internalChange = false;
            }
        }

        /// <summary>
        /// Maps a slider position onto LowScale..HighScale quadratically. With limits 0..100 and
        /// scale 0..50, position 50 gives (50/100)² × 50 = 12.5. The position is taken relative to
        /// LowLimit and divided by Range().
        /// </summary>
        private double ApplyScale(double value)
        {
            double scaledTrackBarValue = (value - this.LowLimit) / this.Range();
            scaledTrackBarValue *= scaledTrackBarValue;
            return this.LowScale + (scaledTrackBarValue * (this.HighScale - this.LowScale));
        }

        private int ReverseScale(double value)
        {
            // Equal scales give position 0, so the slider sits at LowLimit; ApplyScale then
            // returns LowScale for any position.
            if (Math.Abs(this.HighScale - this.LowScale) < 0.000001)
            {
                return 0;
            }

            // Inverse of ApplyScale: with limits 0..100 and scale 0..50, the value 12.5 gives
            // sqrt(12.5 / 50) × 100 = 50. The result is rounded to a whole position, so 12.4 gives
            // 49.8, which becomes 50. It is then clamped to 0..Range.
            int newValue = (int)Math.Round(Math.Sqrt((value - this.LowScale) / (this.HighScale - this.LowScale)) * this.Range());
            if (newValue > this.Range())
            {
                newValue = (int)this.Range();
            }

            if (newValue < 0)
            {
                newValue = 0;
            }

            return newValue;
        }

        private bool HasScale()
        {
            // Exact comparison with 1: scaling is off only when both scales are exactly 1, so
            // LowScale 0 with HighScale 1 turns it on.
            return this.LowScale != 1 || this.HighScale != 1;
        }

        private double Range()
        {
            // ApplyScale divides by this value, so it needs HighLimit to differ from LowLimit.
            return this.HighLimit - this.LowLimit;
        }
    }
}
