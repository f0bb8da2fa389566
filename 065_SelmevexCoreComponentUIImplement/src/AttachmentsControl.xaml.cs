using System.Windows;
using System.Windows.Controls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls;

/// <summary>
/// Interaction logic for AttachmentsControl.xaml
/// </summary>
public partial class AttachmentsControl : UserControl
{
    public AttachmentsControl()
    {
        this.InitializeComponent();
    }


    private void ListBox_Drop(object sender, DragEventArgs e)
    {
        // Other data formats are ignored.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            // Note that you can have more than one file.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // The DataContext must be an AttachmentsViewModel, or the cast throws.
            var vm = (AttachmentsViewModel)this.DataContext;
            vm.HandleFileDrop(files);
        }
    }
}
