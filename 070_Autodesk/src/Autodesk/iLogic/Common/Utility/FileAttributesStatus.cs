namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// What a path is: a folder or a file, hidden or not.
    /// </summary>
    public sealed class FileAttributesStatus
    {
        internal FileAttributesStatus(bool isDirectory, bool isHidden)
        {
            IsDirectory = isDirectory;
            IsHidden = isHidden;
        }

        public bool IsDirectory { get; }
        public bool IsHidden { get; }
    }
}
