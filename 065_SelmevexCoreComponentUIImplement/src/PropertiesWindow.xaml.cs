/*
 * Code-behind for a WPF window whose content and layout come entirely from its XAML markup.
 */
using System.Windows;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for PropertiesWindow.xaml
    /// </summary>
    public partial class PropertiesWindow : Window
    {
        public PropertiesWindow()
        {
            InitializeComponent();
        }
    }
}
