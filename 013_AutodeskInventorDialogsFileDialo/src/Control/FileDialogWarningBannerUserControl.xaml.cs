// The warning banner (see its XAML): shown while the dialog data's warning has a text.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.Dialogs.FileDialog.Control
{
    public partial class FileDialogWarningBannerUserControl : UserControl
    {
        public FileDialogWarningBannerUserControl()
        {
            InitializeComponent();
            // Moves the PropertyChanged subscription from the old data to the new one, so a
            // replaced data object stops driving the banner. The refresh runs at once because the
            // new data may already carry a warning.
            DataContextChanged += (s, e) =>
            {
                if (e.OldValue is FileDialogData oldData)
                {
                    oldData.PropertyChanged -= _OnDataChanged;
                }
                if (e.NewValue is FileDialogData newData)
                {
                    newData.PropertyChanged += _OnDataChanged;
                }
                _Update();
            };
        }

        private void _OnDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the warning type redraws the banner; every other property change is
            // ignored.
            if (e.PropertyName == nameof(FileDialogData.InPlaceWarningType))
            {
                _Update();
            }
        }

        private void _Update()
        {
            string text = DataContext is FileDialogData data ? data.InPlaceWarningType.GetResourceString() : string.Empty;
            WarningText.Text = text;
            // An empty text, which is also what a DataContext that is not a FileDialogData gives,
            // collapses the banner so that it takes no layout space.
            Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
