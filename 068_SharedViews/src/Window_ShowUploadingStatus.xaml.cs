/*
 * A status window that follows one upload session, using it as the data context and listening for
 * its error-code changes. When the error code becomes 0, the window is shown, owned by the host
 * main frame, and can be closed with Escape. Close hides the window on error code -1 and otherwise
 * closes it and the creating window. Cancel hides it and asks the creating window to stop the
 * upload. Closing unhooks the listeners, removes the session from the session manager and clears
 * it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.InventorAddins.Common;
using Autodesk.UIModel;
using Autodesk.Weave.Wpf;
using SharedViews.Properties;

namespace SharedViews
{
    /// <summary>
    /// Interaction logic for Window_ShowUploadingStatus.xaml
    /// </summary>
    public partial class Window_ShowUploadingStatus : Window, IThemeSupport
    {
        private Window_Create_a_Shared_View parentWindow;

        private SVxUploadingSession? _session;

        /// <summary>
        /// Theme and control styles are applied before InitializeComponent; the theme is dark when
        /// the active theme's name contains "Dark". Repositioning waits for Loaded.
        /// </summary>
        internal Window_ShowUploadingStatus(Window_Create_a_Shared_View parentWindow)
        {
            var isDarkTheme = SharedViewsAddInServer.Instance.InventorApplication.ThemeManager.ActiveTheme.Name.Contains("Dark");
            this.ApplyTheme(isDarkTheme ? Utils.ThemeId.Dark : Utils.ThemeId.Light);
            this.ApplyControlStyles();

            this.parentWindow = parentWindow;
            this.Loaded += (s, e) => {
                _RepositionWindow();
            };

            InitializeComponent();
        }

        /// <summary>
        /// The size is passed through DPI.Scale before asking for the lower-right position, and the
        /// returned top and left are unscaled afterwards. If no position is found, Top and Left are
        /// reassigned their own values, so the window stays put.
        /// </summary>
        private void _RepositionWindow()
        {
            double top = 0, left = 0;

            double height = this.Height;
            double width = this.Width;
            AddinNETFramework.Web.DPI.Scale(ref height, ref width);
            if (SharedViewsAddInServer.Instance.SharedViewsUi.TryGetLowerRightDialogPosition(height, width, out top, out left))
            {
                AddinNETFramework.Web.DPI.Unscale(ref top, ref left);
                this.Top = top - 1;  /* dont understand how this relates by 1 pixel, but in this instance 'magic' works. */
                this.Left = left - 1;
            }
            else
            {
                this.Top = this.Top;
                this.Left = this.Left;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // This is a workaround to remove the background color of the window
            // AddInNETFramework already applies the border style
            // thus we only need to remove the background and the grid template style

            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Runs later, at Loaded priority; each template part is looked up by name and
                    // skipped if it is missing.
                    var rootBorder = GetTemplateChild("_RootBorder") as Border;
                    var grid = GetTemplateChild("grid") as Grid;

                    // Remove the style and set the background to transparent
                    if (grid != null)
                    {
                        grid.Style = null;
                        grid.Background = Brushes.Transparent;
                    }

                    if (rootBorder != null)
                    {
                        rootBorder.Style = null;
                        rootBorder.Background = Brushes.Transparent;
                    }
                }),
                System.Windows.Threading.DispatcherPriority.Loaded
            );
        }

        public UIMColorTheme Theme => UIMColorTheme.Current;

        private void _uploadStatusWindow_HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// A different session moves the PropertyChanged handler from the old session to the new
        /// one and becomes the data context. Setting the same instance does nothing, so the handler
        /// is never added twice. Null only unhooks.
        /// </summary>
        internal SVxUploadingSession? UploadSession
        {
            get
            {
                return _session;
            }
            set
            {
                if(_session != value)
                {
                    _UnhookErrorCode();
                    _session = value;
                    _HookErrorCode();
                    this.DataContext = _session;
                }
            }
        }
        private void _UnhookErrorCode()
        {
            if (_session != null)
            {
                _session.PropertyChanged -= _session_PropertyChanged;
            }
        }

        private void _HookErrorCode()
        {
            if(_session != null)
            {
                _session.PropertyChanged += _session_PropertyChanged;
            }
        }

        /// <summary>
        /// Only error-code changes matter; 0 shows the window and turns on Escape-to-close, and
        /// other codes leave it as it is.
        /// </summary>
        private void _session_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(string.Equals(e.PropertyName, SVxUploadingSession.ErrorCodePropertyName))
            {
                if (_session.ErrorCode == 0)//Success
                {
                    this.PreviewKeyDown += _uploadStatusWindow_HandleEsc;
                    RestoreWindow();
                }
            }
        }
        /// <summary>
        /// Sets the owner to the host main frame before showing, and does nothing if the window is
        /// already visible.
        /// </summary>
        void RestoreWindow()
        {
            if (this.Visibility != Visibility.Visible)
            {
                WpfUtilities.SetOwnerWindow(this, new System.IntPtr(SharedViewsAddInServer.Instance.InventorApplication.MainFrameHWND));
                this.Visibility = Visibility.Visible;
            }
        }

        private void CloseButton__Click(object sender, RoutedEventArgs e)
        {
            // With -1, only this window is hidden and the creating window stays open; any other
            // code closes both.
            if (this.UploadSession.ErrorCode == -1)//Some kind of error
            {
                HideWindow();
            }
            else
            {
                CloseWindows();
            }
        }

        void CloseWindows()
        {
            this.Close();
            parentWindow.Close();
        }

        void HideWindow()//eg when hit Cancel
        {
            // A zero handle detaches the window from its owner before collapsing; RestoreWindow
            // sets the owner again.
            WpfUtilities.SetOwnerWindow(this, new System.IntPtr());
            this.Visibility = Visibility.Collapsed;
        }

        private async void Retry_Click(object sender, RoutedEventArgs e)
        {
            await this.parentWindow.Publish();
        }

        /// <summary>
        /// Prefers the full upload URL and falls back to the short one. Nothing opens when both are
        /// empty, and any exception is swallowed.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                string url = string.Empty;
                if (!string.IsNullOrEmpty(this.UploadSession.UploadURL))
                    url = this.UploadSession.UploadURL;
                else
                    url = this.UploadSession.UploadShortURL;

                if (!string.IsNullOrEmpty(url))
                {
                    var hostObject = SharedViewsWebView.Instance.GetHostObject();
                    hostObject.LaunchBrowser(url, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Swaps the copy-link text for the copied text for three seconds; the await resumes on the
        /// UI thread, so both swaps run there.
        /// </summary>
        private async Task ShowCopySuccessNotificationAsync()
        {
            textBlockCopyLink.Visibility = Visibility.Collapsed;
            textBlockCopiedLink.Visibility = Visibility.Visible;
            await Task.Delay(3000);
            textBlockCopyLink.Visibility = Visibility.Visible;
            textBlockCopiedLink.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Prefers the short URL, the reverse of the open-link order. An empty URL copies nothing
        /// and shows no notice.
        /// </summary>
        async Task CopyTinyUrlToClipboard()
        {
            try
            {
                string url = string.Empty;
                if (!string.IsNullOrEmpty(this.UploadSession.UploadShortURL))
                    url = this.UploadSession.UploadShortURL;
                else
                    url = this.UploadSession.UploadURL;

                if (!string.IsNullOrEmpty(url))
                {
                    System.Windows.Clipboard.SetDataObject(url); // doesn't crash
                    await ShowCopySuccessNotificationAsync();
                }
            }
            catch { }
        }

        private async void Hyperlink_CopyLink(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            await CopyTinyUrlToClipboard();
        }

        private void uploadStatusWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Cancel hides rather than closes, so the window and its session hook remain.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            HideWindow();
            parentWindow.CancelUploading();
        }

        /// <summary>
        /// Handlers come off first, and the session is removed from the manager before the field is
        /// cleared. Setting it to null through the setter unhooks again, which is harmless, and
        /// clears the data context.
        /// </summary>
        private void uploadStatusWindow_Closed(object sender, System.EventArgs e)
        {
            this._UnhookErrorCode();
            this.PreviewKeyDown -= _uploadStatusWindow_HandleEsc;
            SVxUploadingSessionManager.Instance.Remove(UploadSession!);
            UploadSession = null;
        }
    }
}
