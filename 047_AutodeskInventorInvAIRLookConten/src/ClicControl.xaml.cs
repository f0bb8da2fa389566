/*
 * A user control exposes six brushes (background, border and foreground, each in a normal and a
 * hover variant) and an image path as properties of itself. The constructor makes the control its
 * own DataContext, so bindings without an explicit source resolve against these properties. Each
 * brush setter raises PropertyChanged only when the value really changes. ImageUriPath works
 * differently: instead of notifying, it builds a BitmapImage and assigns it straight to the mImage
 * element.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Interaction logic for ClicControl.xaml
    /// </summary>
    public partial class ClicControl : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Normal-state defaults come from the system inactive caption colours, and the hover set
        /// below uses the active caption colours.
        /// </summary>
        Brush backgroundBrush = SystemColors.InactiveCaptionBrush;
        Brush borderBrush = SystemColors.InactiveBorderBrush;
        Brush foregroundBrush = SystemColors.InactiveCaptionTextBrush;

        Brush hoverbackgroundBrush = SystemColors.ActiveCaptionBrush;
        Brush hoverborderBrush = SystemColors.ActiveBorderBrush;
        Brush hoverforegroundBrush = SystemColors.ActiveCaptionTextBrush;

        private string imageUriPath;

        public ClicControl()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        public Brush ClicBackgroundBrush
        {
            get
            {
                return this.backgroundBrush;
            }
            set
            {
                // object.Equals also handles null on either side, so setting null twice raises no
                // second notification.
                if (object.Equals(this.backgroundBrush, value))
                    return;
                this.backgroundBrush = value;
                this.Notify("ClicBackgroundBrush");
            }
        }

        public Brush ClicBorderBrush
        {
            get
            {
                return this.borderBrush;
            }
            set
            {
                if (object.Equals(this.borderBrush, value))
                    return;
                this.borderBrush = value;
                this.Notify("ClicBorderBrush");
            }
        }

        public Brush ClicForegroundBrush
        {
            get
            {
                return this.foregroundBrush;
            }
            set
            {
                if (object.Equals(this.foregroundBrush, value))
                    return;
                this.foregroundBrush = value;
                this.Notify("ClicForegroundBrush");
            }
        }

        public Brush ClicHoverBackgroundBrush
        {
            get
            {
                return this.hoverbackgroundBrush;
            }
            set
            {
                if (object.Equals(this.hoverbackgroundBrush, value))
                    return;
                this.hoverbackgroundBrush = value;
                this.Notify("ClicHoverBackgroundBrush");
            }
        }

        public Brush ClicHoverBorderBrush
        {
            get
            {
                return this.hoverborderBrush;
            }
            set
            {
                if (object.Equals(this.hoverborderBrush, value))
                    return;
                this.hoverborderBrush = value;
                this.Notify("ClicHoverBorderBrush");
            }
        }

        public Brush ClicHoverForegroundBrush
        {
            get
            {
                return this.hoverforegroundBrush;
            }
            set
            {
                if (object.Equals(this.hoverforegroundBrush, value))
                    return;
                this.hoverforegroundBrush = value;
                this.Notify("ClicHoverForegroundBrush");
            }
        }
        public string ImageUriPath
        {
            get
            {
                return this.imageUriPath;
            }
            set
            {
                if (object.Equals(this.imageUriPath, value))
                    return;
                this.imageUriPath = value;
                // For a null or whitespace path the BitmapImage is never initialised and is
                // assigned to mImage as it is.
                BitmapImage image = new BitmapImage();
                if (!string.IsNullOrWhiteSpace(this.imageUriPath))
                {
                    image.BeginInit();
                    // The path must be an absolute URI; a relative one makes the Uri constructor
                    // throw, and by then imageUriPath already holds the new value.
                    image.UriSource = new Uri(this.imageUriPath, UriKind.Absolute);
                    image.EndInit();
                }
                mImage.Source = image;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void Notify(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An untyped slot where internal callers can attach any object to the control.
        /// </summary>
        internal object UserData { get; set; }
    }
}
