/*
 * Holds the state of one file upload for WPF bindings, plus value converters that turn its integer
 * ErrorCode into a message or a Visibility. Each setter stores a new value only when it differs.
 * It then raises PropertyChanged for its own name and for any name derived from it, so DisplayName
 * also refreshes Title and UploadedSize also refreshes UploadedPercentageString. The session owns
 * a thumbnail file and the folder in FileDirectory. Replacing the thumbnail deletes the old file,
 * and disposal or finalization deletes both and clears the file fields.
 */
using AddinNETFramework;
using Inventor;
using System;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Text;
using System.Windows.Data;

namespace SharedViews
{
    class ErrorCodeToErrorMessageConverter : IValueConverter
    {
        /// <summary>
        /// One-way converter: a value that is not a boxed int, including null, throws on the cast
        /// and yields null, as does any exception from SVxErrorCodes.CodeToMessage.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return SVxErrorCodes.CodeToMessage((int)value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Binding back is not supported; null is returned for any input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    class ErrorCodeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Virtual so that RetryErrorCodeToVisibilityConverter can hide extra codes before falling
        /// back to these rules.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int errorCode = (int)value;
                // -1 is the session's initial ErrorCode, so a session that has not reported a code
                // shows nothing; 0 is hidden as well, and every other integer makes the element
                // visible.
                if(errorCode == 0 || errorCode == -1)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                return System.Windows.Visibility.Visible;
            }
            catch
            {
                // Non-int values collapse rather than throw, so a binding with no value hides the
                // element.
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    class RetryErrorCodeToVisibilityConverter : ErrorCodeToVisibilityConverter
    {

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int errorCode = (int)value;
                if (errorCode == 8)
                {
                    // refresh token and retry only works on a simple share
                    return System.Windows.Visibility.Collapsed;
                }
                // Example: 8 collapses here, -1 and 0 collapse in the base, and 3 becomes Visible.
                return base.Convert(value, targetType, parameter, culture);
            }
            catch
            {
                return System.Windows.Visibility.Collapsed;
            }
        }
    }

    class OneErrorCodeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Left unset it is 0, so only an ErrorCode of 0 would show.
        /// </summary>
        public int ErrorCode { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int errorCode = (int)value;
                // Visible only on an exact match; with ErrorCode set to 5, a value of 5 gives
                // Visible and 6 gives Collapsed.
                return errorCode == ErrorCode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            catch
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Session for a file uploading
    /// </summary>
    class SVxUploadingSession : IDisposable, INotifyPropertyChanged
    {

        /// <summary>
        /// Property names raised through PropertyChanged; each must match its property's name
        /// exactly or bindings will not refresh.
        /// </summary>
        public static readonly string DisplayNamePropertyName = "DisplayName";
        public static readonly string TitlePropertyName = "Title";
        public static readonly string FileSizePropertyName = "FileSize";
        public static readonly string UploadedSizePropertyName = "UploadedSize";
        public static readonly string UploadedPercentageStringPropertyName = "UploadedPercentageString";
        public static readonly string ErrorCodePropertyName = "ErrorCode";
        public static readonly string ThumbnailFilePropertyName = "ThumbnailFile";
        public static readonly string UploadedURLPropertyName = "UploadURL";
        public static readonly string UploadedShortURLPropertyName = "UploadShortURL";

        public SVxUploadingSession()
        {
            // The id is assigned once here and never changes afterwards, because its setter is
            // private and only _CreateUploadId assigns it.
            _CreateUploadId();
        }

        private void _CreateUploadId()
        {
            // Format "N" gives 32 hex digits with no hyphens; SharedViewsWebView embeds this id
            // inside JavaScript string literals.
            Id = System.Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Id used to uniquely identity the uploading session
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Directory for the file uploading
        /// </summary>
        public string FileDirectory { get; set; }

        // file name for uploading
        public string CollaborationFileName { get; set; }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set 
            {
                // Ordinal comparison; assigning the same text again raises no event.
                if( !string.Equals(_displayName, value))
                {
                    _displayName = value;
                    // Title is derived from _displayName, so it is announced here as well.
                    _NotifyPropertyChanged(DisplayNamePropertyName, TitlePropertyName);
                }
            }
        }

        public string Title
        {
            get
            {
                // Strips the folder and extension, e.g. "bracket.ipt" gives "bracket"; any
                // exception from Path yields an empty string instead.
                try
                {
                    return Path.GetFileNameWithoutExtension(_displayName);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        private long _fileSize;
        public long FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                if (_fileSize != value)
                {
                    _fileSize = value;
                    _NotifyPropertyChanged(FileSizePropertyName);
                }
            }
        }

        private long _uploadedSize;
        public long UploadedSize
        {
            get
            {
                return _uploadedSize;
            }
            set
            {
                if(_uploadedSize != value)
                {
                    _uploadedSize = value;
                    // The percentage is derived from this value, so both names are raised.
                    _NotifyPropertyChanged(UploadedSizePropertyName, UploadedPercentageStringPropertyName);
                }
            }
        }

        public string UploadedPercentageString
        {
            get
            {
                // Guards the division; a session whose size is not yet known shows 0%.
                if(_fileSize == 0)
                {
                    return "0%";
                }
                // Integer division truncates: 1023 of 2048 bytes gives 102300 / 2048 = 49, shown
                // as "49%".
                return (_uploadedSize * 100 / _fileSize).ToString() + "%";
            }
        }

        /// <summary>
        /// Starts at -1, which the visibility converters treat as nothing to show.
        /// </summary>
        private int _errorCode = -1;
        public int ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                if(_errorCode != value)
                {
                    _errorCode = value;
                    _NotifyPropertyChanged(ErrorCodePropertyName);
                }
            }
        }

        private string _thumbnailFile;
        public string ThumbnailFile
        {
            get
            {
                return _thumbnailFile;
            }
            set
            {
                // Compared ignoring case, so a path that differs only in case counts as the same
                // file and is kept.
                if (!String.Equals(_thumbnailFile, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The previous thumbnail file is deleted from disk before the new path is
                    // stored, so the session holds at most one thumbnail at a time.
                    _DeleteThumbnailFile();

                    _thumbnailFile = value;
                    _NotifyPropertyChanged(ThumbnailFilePropertyName);
                }
            }
        }

        private string _uploadURL = string.Empty;
        public string UploadURL
        {
            get
            {
                return _uploadURL;
            }
            set
            {
                if (!string.Equals(_uploadURL, value))
                {
                    _uploadURL = value;
                    _NotifyPropertyChanged(UploadedURLPropertyName);
                }
            }
        }

        private string _uploadShortURL = string.Empty;
        public string UploadShortURL
        {
            get
            {
                return _uploadShortURL;
            }
            set
            {
                if (!string.Equals(_uploadShortURL, value))
                {
                    _uploadShortURL = value;
                    _NotifyPropertyChanged(UploadedShortURLPropertyName);
                }
            }
        }


        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }
        bool _disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes repeated calls, and a finalizer after Dispose, do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    _DisposeManagedResources();
                }

                // Runs for both Dispose and the finalizer, because the files on disk are removed
                // either way.
                _DisposeUnmanagedResources();

                _disposed = true;
            }
        }
        private void _DisposeManagedResources()
        {

        }
        private void _DisposeUnmanagedResources()
        {
            _safe_DeleteFile(_thumbnailFile);
            _thumbnailFile = string.Empty;

            // SharedViewsWebView sets FileDirectory to the folder that held the uploaded file, so
            // this removes that whole folder and everything in it, recursively.
            _safe_DeleteDirectory(FileDirectory);
            FileDirectory = string.Empty;
            CollaborationFileName = string.Empty;
        }

        private void _DeleteThumbnailFile()
        {
            if (!string.IsNullOrEmpty(_thumbnailFile))
            {
                _safe_DeleteFile(_thumbnailFile);
                _thumbnailFile = string.Empty;
            }
        }

        private void _safe_DeleteFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // Errors such as a locked or missing file are ignored; deletion is best effort.
                try { File.Delete(filePath); }
                catch { }
            }
        }

        private void _safe_DeleteDirectory(string DirectoryPath)
        {
            if (!string.IsNullOrEmpty(DirectoryPath))
            {
                try
                {
                    // The existence check skips absent folders; the recursive delete removes the
                    // contents too, and any failure is swallowed.
                    if (Directory.Exists(DirectoryPath))
                        Directory.Delete(DirectoryPath, true);
                }
                catch { }
            }
        }

        ~SVxUploadingSession()
        {
            Dispose(false);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void _NotifyPropertyChanged(params string[] props)
        {
            // With no subscribers nothing is allocated; otherwise one event is raised per name, in
            // argument order.
            if (PropertyChanged != null)
            {
                foreach (var prop in props)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(prop));
                }
            }
        }
    }
}
