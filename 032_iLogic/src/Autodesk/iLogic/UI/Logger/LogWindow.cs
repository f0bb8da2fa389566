/*
 * Shows the log file's text in a read-only child form and reloads the whole file each time the
 * file is changed or created. The constructor records the single Instance, builds the text box and
 * starts watching the log control's current file. Each log level change rebuilds the watcher for
 * the file name read at that moment, and Cleanup disposes the watcher and clears Instance.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.Core.LogWrapper;

namespace Autodesk.iLogic.UI.Logger
{
    /// <summary>
    /// The iLogic log in the logger's dockable window: the messages of the log file (the level and the rule entry and
    /// exit messages as the log control says), read again when the file changes.
    /// </summary>
    internal class LogWindow : Form
    {
        private readonly TextBox m_text;
        private FileSystemWatcher m_watcher;

        internal static LogWindow Instance { get; private set; }

        internal LogWindow()
        {
            Instance = this;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            m_text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            Controls.Add(m_text);
            Watch(LoggerFactory.LogControl.FullFileName);
            LoggerFactory.LogControl.LogLevelChanged += (sender, e) => Watch(LoggerFactory.LogControl.FullFileName);
        }

        private void Watch(string fileName)
        {
            m_watcher?.Dispose();
            string folder = Path.GetDirectoryName(fileName);
            // FileSystemWatcher refuses a folder that does not exist, so the folder is created
            // first.
            Directory.CreateDirectory(folder);
            // SynchronizingObject raises the Changed and Created events on this form's thread,
            // where the text box may be touched.
            m_watcher = new FileSystemWatcher(folder, Path.GetFileName(fileName)) { EnableRaisingEvents = true, SynchronizingObject = this };
            m_watcher.Changed += (sender, e) => ShowLog(fileName);
            m_watcher.Created += (sender, e) => ShowLog(fileName);
            ShowLog(fileName);
        }

        private void ShowLog(string fileName)
        {
            try
            {
                // Sharing read, write and delete lets the file be read while the logger still
                // holds it open.
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var reader = new StreamReader(stream))
                {
                    m_text.Text = reader.ReadToEnd();
                }
                m_text.SelectionStart = m_text.TextLength;
                m_text.ScrollToCaret();
            }
            catch (IOException)
            {
                // A missing or locked file raises an IOException, and the view is emptied instead.
                m_text.Text = string.Empty;
            }
        }

        internal void SetFont(string fontName, int fontSize) => m_text.Font = new System.Drawing.Font(fontName, fontSize);

        /// <summary>Stops following the log file (the add-in stops).</summary>
        internal void Cleanup()
        {
            m_watcher?.Dispose();
            m_watcher = null;
            Instance = null;
        }
    }
}
