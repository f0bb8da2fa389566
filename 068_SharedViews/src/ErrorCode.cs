namespace SharedViews
{
    /// <summary>
    /// The errors that the add-in itself sets on an upload session, as the upload's error codes.
    /// </summary>
    static class ErrorCode
    {
        public const int UploadSizeExceedsLimit = SVxErrorCodes.FileTooBig;
    }
}
