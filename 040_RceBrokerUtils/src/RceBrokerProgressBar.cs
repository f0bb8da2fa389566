/*
 * WPF window shown while a broker job runs. WorkLabel and DialogTitle push their values into the
 * WorkInfo text element and the window title, and the window uses itself as its data context. Both
 * the cancel button and closing the window route back into RceBroker to abort the active job and
 * set IsCancelled. Closing skips this when RceBroker has flagged the close as task completion.
 */
using System.ComponentModel;
using System.Windows;

namespace RceBrokerUtils
{
    /// <summary>
    /// Interaction logic for RceBrokerProgressBar.xaml
    /// </summary>
    public partial class RceBrokerProgressBar
    {
        private readonly string _revitFileName;
        private string m_workLabel = string.Empty;

        public RceBrokerProgressBar(string revitFileName)
        {
            _revitFileName = revitFileName;
            InitializeComponent();
            Closing += Window_Closing;
            this.DataContext = this;
            WorkLabel = _revitFileName;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            RceBroker.AbortActiveJob();
            RceBroker.IsCancelled = true;
            RceBroker.ProgressBarVisible = false;
            // Hides rather than closes, so RceBroker keeps this same instance for later display.
            this.Hide();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close flagged as task completion does not abort the job or mark it as cancelled.
            if (!RceBroker.CloseProgressBarForBrokerTaskComplete)
            {
                RceBroker.AbortActiveJob();
                RceBroker.IsCancelled = true;
            }
        }
        
        public string WorkLabel
        {
            get => m_workLabel;
            set
            {
                m_workLabel = value;
                WorkInfo.Text = m_workLabel;
            }
        }

        private string m_dialogTitle = @"";
        public string DialogTitle
        {
            get => m_dialogTitle;
            set
            {
                m_dialogTitle = value;
                Title = value;
            }
        }
    }
}
