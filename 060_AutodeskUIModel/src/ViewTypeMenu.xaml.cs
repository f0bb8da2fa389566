/*
 * Code-behind for a view type menu control whose only addition is a ShowSeparator dependency
 * property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    using System.Windows.Automation.Peers;

    /// <summary>
    /// Interaction logic for ViewTypeMenu.xaml
    /// </summary>
    public partial class ViewTypeMenu : UserControl
    {
        public ViewTypeMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false; nothing in this class reads it, so any effect depends on bindings to
        /// it.
        /// </summary>
        public static readonly DependencyProperty ShowSeparatorProperty =
            DependencyProperty.Register("ShowSeparator", typeof(bool), typeof(ViewTypeMenu),
                new PropertyMetadata(false));

        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }
    }
}
