/*
 * Shows a progress window that polls a caller-supplied function every 100 ms for a status text and
 * a percent, and binds both to itself through its own DataContext. The Closing handler cancels
 * every close request until a tick reports 100 or more; that tick stops the timer, unhooks the
 * handler and closes. Each tick also cycles four images to animate a spinner, and switches the bar
 * to indeterminate while the percent is exactly zero.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ProgressWindow.xaml
    /// </summary>
    public partial class ProgressWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the constructing thread, so its ticks, and with them every call to the
        /// progress function, run on that thread's dispatcher.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Returns the status text as Item1 and the percent as Item2, where 100 means done.
        /// </summary>
        private readonly Func<Tuple<string, double>> _getProgress;
        /// <summary>
        /// Previous tick's percent, used only to log a value that moves backwards.
        /// </summary>
        double _last;

        public ProgressWindow(Func<Tuple<string, double>> getProgress)
        {
            // The window is its own binding source, so the XAML binds directly to Status,
            // PercentComplete and IsIndeterminate.
            DataContext = this;
            _getProgress = getProgress;
            InitializeComponent();
            Closing += OnClosing;
            _timer.Tick += OnTimerTick;
            // A 100 ms interval gives ten polls per second.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _timer.Start();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Cancels every close request, including the user's, while this handler is attached.
            e.Cancel = true;
            Status = "Please wait until the task is finished.";
        }

        private string _status;
        public string Status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Runs on the UI thread, so a slow progress function stalls the window.
            var res = _getProgress();
            PercentComplete = res.Item2;
            // A backwards move is only logged; the lower value is still shown.
            if (PercentComplete < _last)
            {
                System.Console.WriteLine("PROGRESS BAR:  CURRENT PERCENT COMPLETE LESS THAN LAST PERCENT COMPLETE AT '" + res.Item1 + "'");
            }
            _last = PercentComplete;
            // For example, 99.9 keeps polling, while 100.0 or 120 stops the timer, removes the
            // close guard and closes; the rest of this tick still runs afterwards.
            if (PercentComplete >= 100.0)
            {
                _timer.Stop();
                Closing -= OnClosing;
                Close();
            }
            Status = res.Item1;
            // Only an exact 0 gives an indeterminate bar; for example, 0.5 already shows a
            // determinate bar.
            IsIndeterminate = PercentComplete == 0;
            AnimateRotate();
        }
        private void AnimateRotate()
        {
            // Advances the first visible image in the order 0, 1, 2, 3 and back to 0; if no image
            // is visible, nothing changes.
            if (Image0.Visibility == Visibility.Visible)
            {
                Image0.Visibility = Visibility.Hidden;
                Image1.Visibility = Visibility.Visible;
            }
            else if (Image1.Visibility == Visibility.Visible)
            {
                Image1.Visibility = Visibility.Hidden;
                Image2.Visibility = Visibility.Visible;
            }
            else if (Image2.Visibility == Visibility.Visible)
            {
                Image2.Visibility = Visibility.Hidden;
                Image3.Visibility = Visibility.Visible;
            }
            else if (Image3.Visibility == Visibility.Visible)
            {
                Image3.Visibility = Visibility.Hidden;
                Image0.Visibility = Visibility.Visible;
            }
        }

        private double _percentComplete;
        public double PercentComplete
        {
            get
            {
                return _percentComplete;
            }
            set
            {
                // Exact equality suppresses a notification when a tick repeats the same percent.
                if (_percentComplete == value) return;
                _percentComplete = value;
                OnPropertyChanged("PercentComplete");
            }
        }


        private bool _isIndeterminate;
        public bool IsIndeterminate
        {
            get
            {
                return _isIndeterminate;
            }
            set
            {
                if (_isIndeterminate == value) return;
                _isIndeterminate = value;
                OnPropertyChanged("IsIndeterminate");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [Selmevex.Core.Component.UI.Implementation.CommonControls.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
