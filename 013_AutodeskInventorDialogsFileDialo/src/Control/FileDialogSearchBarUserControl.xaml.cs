// The search box (see its XAML).
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Inventor.Dialogs.FileDialog.Control
{
    public partial class FileDialogSearchBarUserControl : UserControl
    {
        public FileDialogSearchBarUserControl()
        {
            InitializeComponent();
        }

        /// <summary>Raised with the TextChangedEventArgs of an edit, and with empty arguments when Enter asks to search again.</summary>
        public event EventHandler InputChanged;

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            InputChanged?.Invoke(this, e);
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                InputChanged?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
        }
    }
}
