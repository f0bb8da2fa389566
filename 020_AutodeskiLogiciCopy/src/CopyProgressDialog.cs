/*
 * Shows a modal progress window that starts the copy once it is on screen and runs it on the
 * window's own thread. RunCopy subscribes to the processor's messages only for the length of
 * Process. Describe turns each message into a line of the list, and a FinishedFile message also
 * moves the bar. The handler then pumps the window's messages and hands the cancel flag back to
 * the processor. The Close button and the window's close box share m_cancelRequested: while
 * m_running is set they only raise it, and once the copy ends the button closes the window.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Runs a copy once it is shown and lists the processor's messages as they come; Cancel asks the
    /// processor to stop after the file it is on, then the button closes the dialog.
    /// </summary>
    internal class CopyProgressDialog : CommonForm
    {
        private readonly iCopyProcessor m_processor;
        private readonly int m_fileCount;
        private readonly ListBox messageList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, HorizontalScrollbar = true };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
        private readonly CheckBox showExplorerCheckBox = new CheckBox { Dock = DockStyle.Left, AutoSize = true };
        private readonly CommonButton closeButton = new CommonButton { Dock = DockStyle.Right };
        /// <summary>
        /// Set only for the length of RunCopy; it decides whether a click or a close is a cancel
        /// request or a real close.
        /// </summary>
        private bool m_running;
        /// <summary>
        /// Never cleared once set, so every later processor message gets Cancel set.
        /// </summary>
        private bool m_cancelRequested;

        internal CopyProgressDialog(iCopyProcessor processor)
        {
            m_processor = processor;
            // Both lists are counted, so StartFile lines can show the file's index out of this
            // total.
            m_fileCount = processor.Instructions.InventorFilesToCopy.Count() + processor.Instructions.OtherFilesToCopy.Count();
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
            buttons.Controls.Add(showExplorerCheckBox);
            buttons.Controls.Add(closeButton);
            // The list is added first, so docking places the bar and the button panel on their
            // edges before the list fills what is left.
            Controls.Add(messageList);
            Controls.Add(progressBar);
            Controls.Add(buttons);
            // With no files to copy the bar still gets a range of one; OnProcessorMessage clamps
            // its value to this maximum.
            progressBar.Maximum = Math.Max(1, m_fileCount);
            closeButton.Click += closeButton_Click;
            var resources = new ComponentResourceManager(typeof(CopyProgressDialog));
            resources.ApplyResources(showExplorerCheckBox, "showExplorerCheckBox");
            resources.ApplyResources(closeButton, "closeButton");
            resources.ApplyResources(this, "$this");
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>The user asked to see the destination folder once the dialog closes.</summary>
        public bool ShowExplorerOnClose => showExplorerCheckBox.Checked;

        /// <summary>The messages shown so far.</summary>
        internal string[] Messages => messageList.Items.Cast<object>().Select(Convert.ToString).ToArray();

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Posted rather than called, so OnShown returns and the window paints before Process
            // takes the thread.
            BeginInvoke(new Action(RunCopy));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The copy stops at the next message; the dialog closes when it has.
            if (m_running)
            {
                m_cancelRequested = true;
                // Closing is refused while the copy runs; only the flag is raised, and the
                // processor sees it at its next message.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void RunCopy()
        {
            m_running = true;
            m_processor.ProcessorMessage += OnProcessorMessage;
            try
            {
                m_processor.Process();
            }
            catch (ProcessorException ex)
            {
                // Only a ProcessorException is caught and listed: its message, then a space and
                // the inner exception's message when there is one.
                AddMessage(ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : ""));
            }
            finally
            {
                m_processor.ProcessorMessage -= OnProcessorMessage;
                m_running = false;
                // From here the button shows the done text from the resources, and a click on it
                // closes the window.
                closeButton.Text = new ComponentResourceManager(typeof(CopyProgressDialog)).GetString("closeButton.DoneText");
            }
        }

        private void OnProcessorMessage(object sender, ProcessorMessageEventArgs e)
        {
            AddMessage(Describe(e));
            if (e.MessageType == ProcessorMessageType.FinishedFile)
            {
                // FileIndex must be a boxed int; an index of 12 with a maximum of 10 sets the bar
                // to 10.
                progressBar.Value = Math.Min(progressBar.Maximum, (int)e.Context["FileIndex"]);
            }
            // Keeps the dialog painting and the Cancel button working while the copy runs here.
            Application.DoEvents();
            // Read after DoEvents, so a Cancel click handled during that call already stops the
            // copy at this message.
            e.Cancel = m_cancelRequested;
        }

        private string Describe(ProcessorMessageEventArgs e)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            switch (e.MessageType)
            {
                case ProcessorMessageType.Start:
                    return string.Format(culture, Properties.Resources.ProcessingStarted_Format, m_processor.Instructions.DestinationPath);
                case ProcessorMessageType.StartFile:
                    // The arguments go in the order index, total, source file, target file.
                    return string.Format(culture, Properties.Resources.StartingFileMessage, e.Context["FileIndex"], m_fileCount, e.Context["SourceFile"], e.Context["TargetFile"]);
                case ProcessorMessageType.FinishedFile:
                    return string.Format(culture, Properties.Resources.FinishedFileMessage, e.Context["TargetFile"]) + " "
                        + string.Format(culture, Properties.Resources.RedirectedFileCount, e.Context["RedirectedFileCount"]);
                case ProcessorMessageType.SavingFile:
                    return string.Format(culture, Properties.Resources.SavingFileMessage, e.Context["TargetFile"]);
                case ProcessorMessageType.Info:
                case ProcessorMessageType.Warning:
                    return Convert.ToString(e.Context["Message"]);
                default:
                    // Any other message type shows its own text, with the target file appended
                    // when the context has one.
                    return e.HasContext && e.Context.Keys.Contains("TargetFile") ? e.Message + " " + e.Context["TargetFile"] : e.Message;
            }
        }

        private void AddMessage(string message)
        {
            messageList.Items.Add(message);
            // Scrolls the list so the newest line is in view.
            messageList.TopIndex = messageList.Items.Count - 1;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            if (m_running)
            {
                m_cancelRequested = true;
            }
            else
            {
                Close();
            }
        }
    }
}
