using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for UIMToolBarControl.xaml
    /// </summary>
    public partial class UIMToolBarControl : UserControl,IThemeSupport
    {
        public UIMToolBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null means the control follows the theme manager's current theme.
        /// </summary>
        private UIModelColorThemeType? _ThemeType = null;
        /// <summary>
        /// Once ThemeType has been set, this control keeps that theme. No setter puts it back to
        /// following the manager.
        /// </summary>
        public UIMColorTheme Theme
        {
            get { return _ThemeType == null ? UIMThemeManager.Instance.UIMTheme : UIMThemeManager.Instance[_ThemeType.Value]; }
        }

        public UIModelColorThemeType ThemeType
        {
            get { return _ThemeType == null ? UIMThemeManager.Instance.CurrentThemeType : _ThemeType.Value; }
            set { _ThemeType = value; }
        }

        /// <summary>
        /// HasBorder Dependency Property
        /// </summary>
        public static readonly DependencyProperty HasBorderProperty =
            DependencyProperty.Register("HasBorder", typeof(bool), typeof(UIMToolBarControl),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the HasBorder property.  This dependency property 
        /// indicates whether the has border.
        /// </summary>
        public bool HasBorder
        {
            // Defaults to true, so the border is on unless turned off.
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }
    }
}
