/*
 * Hosts the reorganize tool's XAML and exposes its DataContext as a typed ReorganizeToolViewModel,
 * which callers set through ViewModel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ReorganizeToolControlWpf.xaml
    /// </summary>
    public partial class ReorganizeToolControlWpf : UserControl
    {

        public ReorganizeToolControlWpf()
        {
            InitializeComponent();
        }

        public ReorganizeToolViewModel ViewModel
        {
            get
            {
                // A DataContext of any other type throws InvalidCastException; a null DataContext
                // returns null.
                return (ReorganizeToolViewModel) DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

    }
}
