/*
 * Declares a toggle button control that adds dependency properties for border size, corner radius,
 * border highlighting, normal brushes, separate on and off tooltips and an active flag. The class
 * only holds these values, and nothing here reacts when they change, so their effect depends on
 * whatever template or style binds to them.
 */
using System.Windows;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    public class UIMToggleButtonControl : AdToggleButton
    {
        /// <summary>
        /// Defaults for the metadata below: a zero-sized, square-cornered border with highlighting
        /// off.
        /// </summary>
        private const double _defaultBorderHeight = 0;
        private const double _defaultBorderWidth = 0;
        private const bool _defaultHeighlightBorder = false;
        private static CornerRadius _defaultCornerRadius = new CornerRadius(0);
        /// <summary>
        /// Looked up once, when the type is first initialized, so Application.Current must already
        /// exist then; a later change to the "Transparent" resource does not reach this default,
        /// and a missing or non-SolidColorBrush resource leaves it null.
        /// </summary>
        private static Brush _defaultNormalBorderBrush = System.Windows.Application.Current.Resources["Transparent"] as SolidColorBrush;

        /// <summary>
        /// Same one-time lookup and null case as the border brush default.
        /// </summary>
        private static Brush _defaultNormalBackgroundBrush = System.Windows.Application.Current.Resources["Transparent"] as SolidColorBrush;

        /// <summary>
        /// Each default below is fixed at registration and shared by every instance until a value
        /// is set locally or by a style.
        /// </summary>
        public static readonly DependencyProperty BorderHeightProperty 
        = DependencyProperty.Register("BorderHeight", typeof(double), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultBorderHeight));

        public static readonly DependencyProperty BorderWidthProperty 
        = DependencyProperty.Register("BorderWidth", typeof(double), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultBorderWidth));

        public static readonly DependencyProperty BorderCornerRadiusProperty
        = DependencyProperty.Register("BorderCornerRadius", typeof(CornerRadius), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultCornerRadius));

        public static readonly DependencyProperty HeighlightBorderProperty 
        = DependencyProperty.Register("HeighlightBorder", typeof(bool), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultHeighlightBorder));

        public static readonly DependencyProperty NormalBorderBrushProperty 
        = DependencyProperty.Register("NormalBorderBrush", typeof(Brush), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultNormalBorderBrush));

        public static readonly DependencyProperty NormalBackgroundBrushProperty 
        = DependencyProperty.Register("NormalBackgroundBrush", typeof(Brush), typeof(UIMToggleButtonControl), new PropertyMetadata(_defaultNormalBackgroundBrush));

        /// <summary>
        /// Registered without metadata, so both tooltips default to null.
        /// </summary>
        public static readonly DependencyProperty OnToolTipProperty 
        = DependencyProperty.Register("OnToolTip", typeof(object), typeof(UIMToggleButtonControl));

        public static readonly DependencyProperty OffToolTipProperty 
        = DependencyProperty.Register("OffToolTip", typeof(object), typeof(UIMToggleButtonControl));

        /// <summary>
        /// False unless set; nothing in this class links it to the toggle's checked state.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty 
        = DependencyProperty.Register("IsActive", typeof(bool), typeof(UIMToggleButtonControl), new PropertyMetadata(false));        

        /// <summary>
        /// Each wrapper only forwards to GetValue/SetValue, so bindings and styles that set the
        /// property directly bypass these setters.
        /// </summary>
        public double BorderHeight
        {
            get { return (double)GetValue(BorderHeightProperty); }
            set { SetValue(BorderHeightProperty, value); }
        }
        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
        public CornerRadius BorderCornerRadius
        {
            get { return (CornerRadius)GetValue(BorderCornerRadiusProperty); }
            set { SetValue(BorderCornerRadiusProperty, value); }
        }

        /// <summary>
        /// The value lives in the HeighlightBorder property, and XAML must use that spelling.
        /// </summary>
        public bool HeighlightBorder
        {
            get { return (bool)GetValue(HeighlightBorderProperty); }
            set { SetValue(HeighlightBorderProperty, value); }
        }        


        public Brush NormalBorderBrush
        {
            get { return (Brush)GetValue(NormalBorderBrushProperty); }
            set { SetValue(NormalBorderBrushProperty, value); }
        }

        public Brush NormalBackgroundBrush
        {
            get { return (Brush)GetValue(NormalBackgroundBrushProperty); }
            set { SetValue(NormalBackgroundBrushProperty, value); }
        }

        public object OnToolTip
        {
            get { return GetValue(OnToolTipProperty); }
            set { SetValue(OnToolTipProperty, value); }
        }

        public object OffToolTip
        {
            get { return GetValue(OffToolTipProperty); }
            set { SetValue(OffToolTipProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }        
    }
}
