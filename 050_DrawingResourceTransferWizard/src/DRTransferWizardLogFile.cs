/*
 * Writes a run log both to a timestamped file in the temp folder and to a progress TextBox on the
 * form. The constructor opens the file for append with AutoFlush and records success in IsLogOk.
 * Every public Write method and Close use the stream directly, so they need LogOk() to have
 * returned true and must run before Close. All text comes from the WizardResource string table,
 * formatted with the values passed in. WriteResources ends without a line break, so a following
 * WriteResultOkOrFailed or WriteResultSkipped completes the same line.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public class DRTransferWizardLogFile
    {
        private ResourceManager LogResources;
        private StreamWriter fileStream;
        private TextBox progressTextBox;
        private bool IsLogOk;
        private string LogFileName;

        public DRTransferWizardLogFile(ref TextBox text)
        {
            LogResources = new ResourceManager("Drawing_Resource_Transfer_Wizard.WizardResource", Assembly.GetExecutingAssembly());
            IsLogOk = false;
            try
            {
                progressTextBox = text;
                // The current time, written as yyyy-MM-dd HH-mm-ss with dashes in place of colons
                // so it is valid in a file name, fills the resource's file-name pattern.
                // AppendText then creates the file, or appends to it if it already exists.
                LogFileName = string.Format(LogResources.GetString("IDS_LOG_FILE_NAME"), DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"));
                LogFileName = Path.Combine(Path.GetTempPath(), LogFileName);
                fileStream = File.AppendText(LogFileName);
                fileStream.AutoFlush = true;
                IsLogOk = true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing resource string or an unwritable temp folder,
                // leaves IsLogOk false, and fileStream may be unset.
                IsLogOk = false;
            }
        }

        public bool LogOk()
        {
            return IsLogOk;
        }

        public string GetLogFilename()
        {
            return LogFileName;
        }

        private void Comment(ref string commentText)
        {
            // The file gets the text through WriteLine, while the TextBox gets an explicit CRLF,
            // so both show the same line breaks.
            fileStream.WriteLine(commentText);
            string line = commentText + "\r\n";
            AddToProgressTextBox(ref line);
        }

        private void CommentNoCrLf(ref string commentText)
        {
            // No line break is added here, so the next Comment call finishes this line in both
            // outputs.
            fileStream.Write(commentText);
            AddToProgressTextBox(ref commentText);
        }

        public void Close()
        {
            fileStream.Close();
            // Clearing the reference means any later write raises an exception instead of writing
            // to a closed stream.
            fileStream = null;
        }

        private void AddToProgressTextBox(ref string text)
        {
            try
            {
                // The whole text is reassigned on each call, so the cost grows with the length of
                // the log. Errors from the control are swallowed, and the file has already been
                // written by this point.
                progressTextBox.Text = progressTextBox.Text + text;
                progressTextBox.Focus();
                // A very large start index puts the caret at the end of any shorter text, and
                // ScrollToCaret then brings the newest output into view.
                progressTextBox.SelectionStart = 10000000;
                progressTextBox.SelectionLength = 0;
                progressTextBox.ScrollToCaret();
            }
            catch (Exception)
            {
            }
        }

        public void WriteHeader()
        {
            string line = LogResources.GetString("IDS_LOG_HEADER");
            Comment(ref line);
            // Start and stop times use the "G" format, which is the culture's short date followed
            // by its long time.
            line = string.Format(LogResources.GetString("IDS_LOG_START_TIME"), DateTime.Now.ToString("G"));
            Comment(ref line);
            // An empty string writes a blank line to both outputs to separate sections.
            line = string.Empty;
            Comment(ref line);
        }

        public void WriteInput(ref string SrcDrawing, string SrcBorders, string SrcTBlocks, string SrcSSymbols, bool ReplaceOption)
        {
            string replaceText;
            string line = string.Format(LogResources.GetString("IDS_LOG_INPUT_SOURCE_DRAWING"), SrcDrawing);
            Comment(ref line);
            line = string.Format(LogResources.GetString("IDS_LOG_INPUT_SOURCE_BORDERS"), SrcBorders);
            Comment(ref line);
            line = string.Format(LogResources.GetString("IDS_LOG_INPUT_SOURCE_TITLE_BLOCKS"), SrcTBlocks);
            Comment(ref line);
            line = string.Format(LogResources.GetString("IDS_LOG_INPUT_SOURCE_SKETCHED_SYMBOLS"), SrcSSymbols);
            Comment(ref line);
            // The replace option is logged as localized true or false text.
            if (ReplaceOption)
            {
                replaceText = LogResources.GetString("IDS_TRUE");
            }
            else
            {
                replaceText = LogResources.GetString("IDS_FALSE");
            }
            line = string.Format(LogResources.GetString("IDS_LOG_INPUT_REPLACE_RESOURCES"), replaceText);
            Comment(ref line);
            line = string.Empty;
            Comment(ref line);
        }

        public void WriteResources(string SrcResName, string SrcTargetFilename)
        {
            string line = string.Format(LogResources.GetString("IDS_LOG_COPY"), SrcResName, SrcTargetFilename);
            CommentNoCrLf(ref line);
        }

        public void WriteResultOkOrFailed(bool result)
        {
            string line;
            if (result)
            {
                line = LogResources.GetString("IDS_LOG_RESULT_OK");
            }
            else
            {
                line = LogResources.GetString("IDS_LOG_RESULT_FAILED");
            }
            Comment(ref line);
        }

        public void WriteResultSkipped()
        {
            string line = LogResources.GetString("IDS_LOG_RESULT_SKIPPED");
            Comment(ref line);
        }

        public void WriteFooter()
        {
            string line = string.Format(LogResources.GetString("IDS_LOG_STOP_TIME"), DateTime.Now.ToString("G"));
            Comment(ref line);
            line = LogResources.GetString("IDS_LOG_FOOTER");
            Comment(ref line);
        }

        public void WriteCrLf()
        {
            string line = string.Empty;
            Comment(ref line);
        }

        public void WriteOpenFailed(string FullFilename)
        {
            string line = string.Format(LogResources.GetString("IDS_LOG_OPEN_FAILED"), FullFilename);
            Comment(ref line);
        }

        public void WriteSaveAndCloseFailed(string FullFileName)
        {
            string line = string.Format(LogResources.GetString("IDS_LOG_SAVEANDCLOSE_FAILED"), FullFileName);
            Comment(ref line);
        }

        public void WriteSaveAndCloseSkipped(string FullFileName)
        {
            string line = string.Format(LogResources.GetString("IDS_LOG_SAVEANDCLOSE_SKIPPED"), FullFileName);
            Comment(ref line);
        }
    }
}
