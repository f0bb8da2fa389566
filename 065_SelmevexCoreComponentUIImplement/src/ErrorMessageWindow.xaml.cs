/*
 * Shows an error in a window whose Message property reads and writes the text of its message text
 * box directly.
 */
using System.Windows;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ErrorMessageWindow.xaml
    /// </summary>
    public partial class ErrorMessageWindow
    {
        public ErrorMessageWindow()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return messageTextBox.Text; }
            set { messageTextBox.Text = value; }
        }

    }
}
