namespace Autodesk.DriveTranslation
{
    /// <summary>
    /// Response class for every async file translation call
    /// </summary>
    public class TranslationResponse
    {
        /// <summary>
        /// ItemNotFound is never set in the code shown here.
        /// </summary>
        public enum TranslationStatus
        {
            Success,
            ItemNotFound,
            NotSupported,
            Failed
        }

        /// <summary>
        /// completion status of the file translation
        /// </summary>
        public TranslationStatus Status { get; internal set; }

        /// <summary>
        /// Local path of the translated file
        /// </summary>
        public string LocalPath { get; internal set; }

        internal TranslationResponse(TranslationStatus status, string localPath)
        {
            this.Status = status;
            this.LocalPath = localPath;
        }

        /// <summary>
        /// Defaults to Success with no path, so callers of the parameterless constructor must set
        /// Status themselves.
        /// </summary>
        internal TranslationResponse() : this(TranslationStatus.Success, null) { }
    }
}
