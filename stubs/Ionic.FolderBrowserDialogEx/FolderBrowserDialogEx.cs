// Stand-in for Ionic's extended folder browser (Ionic.Utils.FolderBrowserDialogEx): the WinForms folder dialog; a chosen folder that does not
// exist is reported to FolderNotFoundNotifier and not returned.
namespace Ionic.Utils
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public class FolderBrowserDialogEx : IDisposable
    {
        private readonly FolderBrowserDialog m_dialog = new FolderBrowserDialog();

        public string Description { get => m_dialog.Description; set => m_dialog.Description = value; }
        public string SelectedPath { get => m_dialog.SelectedPath; set => m_dialog.SelectedPath = value; }
        public Environment.SpecialFolder RootFolder { get => m_dialog.RootFolder; set => m_dialog.RootFolder = value; }
        public bool ShowNewFolderButton { get => m_dialog.ShowNewFolderButton; set => m_dialog.ShowNewFolderButton = value; }

        /// <summary>The WinForms dialog has no edit box: the chosen folder is shown by its tree.</summary>
        public bool ShowEditBox { get; set; }

        public bool ShowFullPathInEditBox { get; set; }

        public Action<string> FolderNotFoundNotifier { get; set; }

        public DialogResult ShowDialog() => ShowDialog(null);

        public DialogResult ShowDialog(IWin32Window owner)
        {
            DialogResult result = m_dialog.ShowDialog(owner);
            if (result == DialogResult.OK && !Directory.Exists(m_dialog.SelectedPath))
            {
                FolderNotFoundNotifier?.Invoke(m_dialog.SelectedPath);
                return DialogResult.Cancel;
            }
            return result;
        }

        public void Dispose() => m_dialog.Dispose();
    }
}
