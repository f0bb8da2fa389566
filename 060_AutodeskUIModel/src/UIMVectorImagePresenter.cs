/*
 * Shows an image from a Uri and places it as the decorator's single child. A path ending in .xaml
 * is loaded as a XAML element, and any other path is loaded as a bitmap. Changing Source drives
 * the loading, while the brush and scale properties are only stored here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.UIModel
{
    public class UIMVectorImagePresenter : Decorator
    {
        const string DOT_XAML = ".XAML";

        /// <summary>
        /// Lets a string given for Source in XAML be turned into a Uri by UIMImageSourceConverter.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(UIMImageSourceConverter))]
        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Runs only when Source changes value; a null Source clears the child.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIMVectorImagePresenter presenter = (UIMVectorImagePresenter)d;
            if (presenter.Source == null)
            {
                presenter.Child = null;
                return;
            }

            // Any failure while loading is swallowed, so a bad path leaves the previous child in
            // place.
            try
            {
                // The check is on the Uri's original text and ignores case: "icons/Save.XAML"
                // loads as XAML, "icons/Save.png" as a bitmap.
                if (presenter.Source.OriginalString.EndsWith(DOT_XAML, StringComparison.CurrentCultureIgnoreCase))
                {
                    // XAML
                    presenter._AppendSourceAsXAML();
                }
                else
                {
                    // The other case(s) can be treated as bitmap/image
                    presenter._AppendSourceAsImage();
                }
            }
            catch { }
        }

        private void _AppendSourceAsXAML()
        {
            Child = ResourceCmdModules.LoadObject<UIElement>(Source);

            // Setting DataContext to the presenter lets bindings inside the loaded XAML resolve
            // against properties such as Fill and Stroke.
            FrameworkElement fe = Child as FrameworkElement;
            if (fe != null)
            {
                fe.DataContext = this;
            }
        }

        private void _AppendSourceAsImage()
        {
            Image image = new Image();
            image.Source = new BitmapImage(Source);
            // Nearest-neighbour scaling keeps pixel edges hard instead of smoothing them when the
            // bitmap is resized.
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            Child = image;
        }

        public static readonly DependencyProperty SourceProperty
            = DependencyProperty.Register("Source", typeof(Uri), typeof(UIMVectorImagePresenter), new PropertyMetadata(new PropertyChangedCallback(OnSourceChanged)));

        public static readonly DependencyProperty FillProperty
            = DependencyProperty.Register("Fill", typeof(Brush), typeof(UIMVectorImagePresenter), new PropertyMetadata(null));

        public static readonly DependencyProperty StrokeProperty
            = DependencyProperty.Register("Stroke", typeof(Brush), typeof(UIMVectorImagePresenter), new PropertyMetadata(null));

        public static readonly DependencyProperty BackgroundProperty
            = DependencyProperty.Register("Background", typeof(Brush), typeof(UIMVectorImagePresenter), new PropertyMetadata(null));

        /// <summary>
        /// Scale defaults to 1; the cast makes the default a double, as the property type requires.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty
            = DependencyProperty.Register("Scale", typeof(double), typeof(UIMVectorImagePresenter), new PropertyMetadata((double)1));
    }
}
