// Stand-in for the CAD host's API: the file dialog; the host program's chooser picks the file, cancel throws as the host does.
namespace Inventor
{
    using System;
    using System.Runtime.InteropServices;

    public partial class FileDialogObject : FileDialog, FileDialogEvents
    {
        private readonly Func<FileDialogObject, string> m_chooser;

        internal FileDialogObject(Func<FileDialogObject, string> chooser)
        {
            m_chooser = chooser;
        }

        public string FileName { get; set; } = "";
        public string Filter { get; set; } = "";
        public int FilterIndex { get; set; } = 1;
        public string InitialDirectory { get; set; } = "";
        public string DialogTitle { get; set; } = "";
        public bool OptionsEnabled { get; set; }
        public FileDialogEvents FileDialogEvents => this;

        public event FileDialogEventsSink_OnOptionsEventHandler OnOptions;

        public void ShowSave()
        {
            string chosen = m_chooser?.Invoke(this);
            if (string.IsNullOrEmpty(chosen))
            {
                throw new COMException("The user cancelled the file dialog");
            }
            FileName = chosen;
        }

        /// <summary>Whether a cancelled dialog throws (else it leaves the file name as it was).</summary>
        public bool CancelError { get; set; } = true;

        public void ShowOpen()
        {
            string chosen = m_chooser?.Invoke(this);
            if (!string.IsNullOrEmpty(chosen))
            {
                FileName = chosen;
            }
            else if (CancelError)
            {
                throw new COMException("The user cancelled the file dialog");
            }
        }
        public bool InsertMode { get; set; }
        // The stand-in's file chooser sets no open options.
        public NameValueMap OptionValues { get; } = new NameValueMapObject();
    }
}
