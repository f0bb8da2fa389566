/*
 * Hosts the simplify tool's XAML and exposes its DataContext as a typed SimplifyToolViewModel,
 * which callers set through ViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for SimplifyToolControlWpf.xaml
    /// </summary>
    public partial class SimplifyToolControlWpf : UserControl
    {
        public SimplifyToolControlWpf()
        {
            InitializeComponent();
        }

        public SimplifyToolViewModel ViewModel
        {
            get
            {
                // A DataContext of any other type throws InvalidCastException; a null DataContext
                // returns null.
                return (SimplifyToolViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
