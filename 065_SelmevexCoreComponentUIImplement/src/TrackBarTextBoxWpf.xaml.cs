/*
 * Pairs a track bar with a text box so that both show and edit one double, Value, which is exposed
 * with the limits, scales and tick spacing as two-way bindable dependency properties. A change to
 * Value rewrites the text and moves the track bar, typing in the box parses back into Value, and
 * dragging the track bar converts its position back into Value. When LowScale and HighScale are
 * not both 1, positions map to values along a square-law curve; otherwise positions are the values
 * themselves. The isRunningPropertyChanged flag, shared by all three paths, stops each update from
 * echoing back through the others.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for TrackBarTextBoxWpf.xaml
    /// </summary>
    public partial class TrackBarTextBoxWpf : UserControl
    {
        /// <summary>
        /// Set while one update path is writing to the other controls; both event handlers do
        /// nothing while it is true.
        /// </summary>
        bool isRunningPropertyChanged = false;

        /// <summary>
        /// Track bar Maximum, copied straight into the track bar on change; together with LowLimit
        /// it sets the position range that the scale conversion uses.
        /// </summary>
        public static readonly DependencyProperty  HighLimitProperty =
            DependencyProperty.Register("HighLimit", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUpperLimitPropertyChanged));

        public double HighLimit
        {
            get => (double)GetValue(HighLimitProperty);
            set => SetValue(HighLimitProperty, value);
        }

        private static void OnUpperLimitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxWpf control = (TrackBarTextBoxWpf)d;
            double newValue = (double)e.NewValue;

            control.trackBar.Maximum = newValue;
        }

        /// <summary>
        /// Value shown at the track bar's maximum when scaling is active. Its change callback does
        /// nothing, so a new scale takes effect at the next Value or track bar change.
        /// </summary>
        public static readonly DependencyProperty  HighScaleProperty =
            DependencyProperty.Register("HighScale", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUpperScalePropertyChanged));

        public double HighScale
        {
            get => (double)GetValue(HighScaleProperty);
            set => SetValue(HighScaleProperty, value);
        }

        private static void OnUpperScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Track bar Minimum, copied into the track bar on change; with scaling active, position
        /// LowLimit maps to LowScale.
        /// </summary>
        public static readonly DependencyProperty  LowLimitProperty =
            DependencyProperty.Register("LowLimit", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowerLimitPropertyChanged));

        public double LowLimit
        {
            get => (double)GetValue(LowLimitProperty);
            set => SetValue(LowLimitProperty, value);
        }

        private static void OnLowerLimitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxWpf control = (TrackBarTextBoxWpf)d;
            double newValue = (double)e.NewValue;

            control.trackBar.Minimum = newValue;
        }


        /// <summary>
        /// Value shown at the track bar's minimum when scaling is active; as with HighScale, a
        /// change does not move the track bar.
        /// </summary>
        public static readonly DependencyProperty  LowScaleProperty =
            DependencyProperty.Register("LowScale", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowerScalePropertyChanged));

        public double LowScale
        {
            get => (double)GetValue(LowScaleProperty);
            set => SetValue(LowScaleProperty, value);
        }

        private static void OnLowerScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The single value shown by both controls; a change from a binding or from either control
        /// runs OnValuePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty  ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Updates the value of the textbox and the trackbar as the value changes
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            TrackBarTextBoxWpf control = (TrackBarTextBoxWpf)d;
            double newValue = (double)e.NewValue;

            // G7 keeps the box short, and it is written in the current culture, the one that the
            // text box parse reads.
            control.textBox.Text = newValue.ToString("G7", CultureInfo.CurrentCulture);

            // Setting the track bar here raises its edit event; the guard flag is set around this
            // so the event does not convert back and write Value again.
            bool wasRunning = control.isRunningPropertyChanged;
            control.isRunningPropertyChanged = true;
            // With scaling active the position is LowLimit plus the offset from
            // ConvertToTrackBarValue: LowLimit 0, HighLimit 100, LowScale 0, HighScale 1000 and
            // Value 250 give 0 + 50 = 50. Otherwise Value goes to the track bar unchanged.
            control.trackBar.Value = control.RunningPassthrough() ? control.LowLimit + control.ConvertToTrackBarValue(newValue) : newValue;
            // Restoring the earlier flag instead of clearing it keeps a handler that started this
            // update still guarded after this callback returns.
            control.isRunningPropertyChanged = wasRunning;
        }

        /// <summary>
        /// Spacing of the track bar ticks, copied to the control on each change.
        /// </summary>
        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register("TickFrequency", typeof(double), typeof(TrackBarTextBoxWpf),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTickFrequencyPropertyChanged));

        public double TickFrequency
        {
            get => (double)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        private static void OnTickFrequencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackBarTextBoxWpf control = (TrackBarTextBoxWpf)d;
            double newValue = (double)e.NewValue;

            control.trackBar.TickFrequency = newValue;
        }

        /// <summary>
        /// Convert the trackbar range value to external value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private double ConvertFromTrackBarValue(double value)
        {
            // Fraction of the way along the range, then squared, so the track bar moves finely
            // near LowScale and coarsely near HighScale; position 50 in range 0 to 100 gives 0.5,
            // squared 0.25, and with scales 0 to 1000 the result is 250.
            double ratio = (value - LowLimit) / GetTrackBarRange();
            ratio *= ratio;

            // The ratio is taken from value minus LowLimit, so the track bar may start at any
            // LowLimit.
            return LowScale + ratio * (HighScale - LowScale);
        }

        /// <summary>
        /// Convert external value to trackbar range value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int ConvertToTrackBarValue(double value)
        {
            // Equal scales would make the division below by zero, so every value maps to the start
            // of the range.
            if (Math.Abs(HighScale - LowScale) < 1e-6)
                return 0;

            // Inverse of ConvertFromTrackBarValue: the square root of the value's fraction between
            // the scales, times the range, rounded. Value 250 with scales 0 to 1000 and range 100
            // gives sqrt(0.25) * 100 = 50.
            int result = (int)Math.Round(Math.Sqrt((value - LowScale) / (HighScale - LowScale)) * GetTrackBarRange());

            // Values above HighScale are held at the end of the range; a fractional range is
            // truncated by the cast here.
            if (result > GetTrackBarRange())
                result = (int)GetTrackBarRange();

            if (result < 0)
                result = 0;

            return result;
        }

        /// <summary>
        /// True when either scale differs from 1; then the square-law conversion is used, otherwise
        /// the track bar position passes through as the value.
        /// </summary>
        bool RunningPassthrough()
        {
            return LowScale != 1 || HighScale != 1;
        }

        /// <summary>
        /// Width of the track bar range; both conversions scale by it.
        /// </summary>
        double GetTrackBarRange()
        {
            return this.HighLimit - this.LowLimit;
        }

        public TrackBarTextBoxWpf()
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent because trackBar and textBox
            // exist only once the XAML has loaded.
            this.trackBar.EditValueChanged += OnTrackBarEditValueChanged;
            this.textBox.TextChanged += OnTextBoxTextChanged;
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isRunningPropertyChanged)
            {
                isRunningPropertyChanged = true;

                try
                {                    
                    Value = Convert.ToDouble(textBox.Text);
                }
                catch { }

                isRunningPropertyChanged = false;
            }
        }

        private void OnTrackBarEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!isRunningPropertyChanged)
            {
                isRunningPropertyChanged = true;

                // Setting Value runs OnValuePropertyChanged, which rewrites the text and the track
                // bar while this flag keeps both handlers quiet.
                double newValue = RunningPassthrough() ? ConvertFromTrackBarValue(this.trackBar.Value) : this.trackBar.Value;
                
                Value = newValue;

                isRunningPropertyChanged = false;
            }

        }
    }
}
