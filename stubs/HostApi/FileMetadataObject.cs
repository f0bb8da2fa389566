// Stand-in for the CAD host's API: the name of a file about to be made; its file name is the full name's unless set.
namespace Inventor
{
    public class FileMetadataObject : FileMetadata
    {
        private string m_fileName;

        public string DisplayName { get; set; } = "";
        public string FullFileName { get; set; } = "";
        /// <summary>The document that the file will hold (null when not given).</summary>
        public object Document { get; set; }

        public string FileName
        {
            get => m_fileName ?? System.IO.Path.GetFileName(FullFileName);
            set => m_fileName = value;
        }
    }
}
