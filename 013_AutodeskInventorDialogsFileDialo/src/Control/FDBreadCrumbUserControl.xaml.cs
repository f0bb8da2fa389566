// The address bar's breadcrumb (see its XAML).
using System.Windows;
using System.Windows.Controls;
using Autodesk.UIModel;

namespace Autodesk.Inventor.Dialogs.FileDialog.Control
{
    public partial class FDBreadCrumbUserControl : UserControl
    {
        public FDBreadCrumbUserControl()
        {
            InitializeComponent();
        }

        /// <summary>A separator's menu: the crumb's subfolders, listed by the data's command when it opens.</summary>
        private void Separator_OpenMenu(object sender, RoutedEventArgs e)
        {
            if (sender is MenuButton button && button.Tag is FileDialogAddressBreadCrumbItem crumb && DataContext is FileDialogData data
                && e is OpenMenuEventArgs menuArgs)
            {
                data.BreadCrumbSeparatorMenuOpenCmd.Execute(crumb);
                menuArgs.ItemsSource = crumb.MenuItems;
                e.Handled = true;
            }
        }
    }
}
