/*
 * User control that wraps an inner CheckBox and exposes its state as the IsChecked dependency
 * property. The property callback pushes each new value into the inner checkbox, and the
 * checkbox's Checked and Unchecked events write the value back to the property. WPF skips the
 * callback when a property is set to the value it already has, so the two directions do not loop.
 * The inner checkbox's Focusable follows the control's own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for CameraCheckbox.xaml
    /// </summary>
    public partial class CameraCheckbox : System.Windows.Controls.UserControl
    {
        public CameraCheckbox()
        {
            InitializeComponent();

            this.checkbox.Checked += checkbox_Checked;
            this.checkbox.Unchecked += checkbox_Unchecked;
            this.FocusableChanged += CameraCheckbox_FocusableChanged;
            // Copies the starting value once, because FocusableChanged fires only on later
            // changes.
            this.checkbox.Focusable = this.Focusable;
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        /// <summary>
        /// Defaults to false. BindsTwoWayByDefault makes XAML bindings send clicks back to the
        /// source without needing Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked",
                typeof(bool),
                typeof(CameraCheckbox),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(IsCheckedCallback)));

        static void IsCheckedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var cb = (CameraCheckbox)obj;

            cb.checkbox.IsChecked = (bool) e.NewValue;
        }

        void checkbox_Checked(object sender, RoutedEventArgs e)
        {
            this.IsChecked = true;
        }

        void checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.IsChecked = false;
        }

        void CameraCheckbox_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.checkbox.Focusable = this.Focusable;
        }
    }
}
