/*
 * Backs an expander-style layout whose XAML binds to two dependency properties: whether the header
 * is shown and whether the content is in an error state. Neither property has a change callback,
 * so all of their effect lives in the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for UIMExpanderUserControl.xaml
    /// </summary>
    public partial class UIMExpanderUserControl : UserControl
    {
        /// <summary>
        /// Defaults to Visible, so the header shows unless a caller hides or collapses it.
        /// </summary>
        public static readonly DependencyProperty HeaderVisibilityProperty = DependencyProperty.Register("HeaderVisibility",
                                                                                typeof(Visibility),
                                                                                typeof(UIMExpanderUserControl),
                                                                                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Defaults to false; setting it only changes what bindings to HasError observe.
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.Register("HasError",
                                                                        typeof(bool),
                                                                        typeof(UIMExpanderUserControl),
                                                                        new PropertyMetadata(false));

        public UIMExpanderUserControl()
        {
            InitializeComponent();
        }

        public Visibility HeaderVisibility
        {
            get { return (Visibility)GetValue(HeaderVisibilityProperty); }
            set { SetValue(HeaderVisibilityProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)(GetValue(HasErrorProperty)); }
            set { SetValue(HasErrorProperty, value); }
        }
    }
}
