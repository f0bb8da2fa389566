/*
 * Fills the summary page with the selection counts, keeps keyboard focus off the wizard's tab
 * strip, and handles exit, the status bar, context help, sorting of the target list and the busy
 * cursor for the partial DRTransferWizard form. Help picks a topic from the selected tab and
 * passes it with HelpFile to InvAppr. A click on a target column builds a ListViewItemComparer and
 * stores the column and order in lastColumnSorted and lastColumnSortedOrder. The next click reads
 * these to decide whether to flip the order. SetCursor marshals its work to the UI thread through
 * Invoke, so it can be called from other threads.
 */
using System;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public partial class DRTransferWizard
    {
        /// <summary>
        /// Counts only the checked rows of ListViewTargets, so unchecked drawings are not reported
        /// as targets.
        /// </summary>
        private int NumTargets()
        {
            return ListViewTargets.CheckedItems.Count;
        }

        private void InitSummaryControls()
        {
            LabelSelectedBorders.Text = NumSelectedBorders.ToString();
            LabelSelectedTitleBlocks.Text = NumSelectedTitleBlocks.ToString();
            LabelSelectedSketchedSymbols.Text = NumSelectedSketchedSymbols.ToString();
            LabelTargetDrawings.Text = NumTargets().ToString();
            // ReplaceExisting is shown as localized yes or no text from WizardResources rather
            // than as the raw bool.
            if (ReplaceExisting)
            {
                LabelReplaceExisting.Text = WizardResources.GetString("IDS_YES");
            }
            else
            {
                LabelReplaceExisting.Text = WizardResources.GetString("IDS_NO");
            }
        }

        /// <summary>
        /// GotFocus and Enter both forward focus, so the tab control passes focus on whichever of
        /// the two events reaches it.
        /// </summary>
        private void TabControlWizard_GotFocus(object sender, EventArgs e)
        {
            MoveFocusFromTabCtrl(true);
        }

        private void TabControlWizard_Enter(object sender, EventArgs e)
        {
            MoveFocusFromTabCtrl(true);
        }

        private void MoveFocusFromTabCtrl(bool Forward)
        {
            // Starts the search after TabControlWizard, counts only tab-stop controls, descends
            // into nested controls and does not wrap, so a child on the current page can receive
            // focus.
            SelectNextControl(TabControlWizard, Forward, true, true, false);
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            // While paused, only the status changes to sExiting and the form stays open; in every
            // other state the form closes at once.
            if (ProcessStatus == ProcessStatusEnum.sPaused)
            {
                ProcessStatus = ProcessStatusEnum.sExiting;
                return;
            }
            Close();
        }

        private void SetStatusText(ref string str)
        {
            StatusBarPanel1.Text = str;
        }

        private void ClearStatusText()
        {
            StatusBarPanel1.Text = string.Empty;
        }

        private void ShowHelpHelper()
        {
            try
            {
                string topic;
                // Each wizard page maps to one help topic constant; a tab outside this chain
                // returns without showing help.
                if (TabControlWizard.SelectedTab == TabPageWelcome)
                {
                    topic = c_HelpIntroPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageSource)
                {
                    topic = c_HelpSourceSelectionPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageTarget)
                {
                    topic = c_HelpTargetSelectionPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageOptions)
                {
                    topic = c_HelpOptionsPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageSummary)
                {
                    topic = c_HelpSummaryPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageProgress)
                {
                    topic = c_HelpProgressPage;
                }
                else if (TabControlWizard.SelectedTab == TabPageComplete)
                {
                    topic = c_HelpCompletePage;
                }
                else
                {
                    return;
                }

                // With no InvAppr nothing is displayed, and any exception from the help call is
                // swallowed so that a help failure does not stop the wizard.
                if (InvAppr != null)
                {
                    InvAppr.DisplayHelpTopic(ref HelpFile, ref topic);
                }
            }
            catch (Exception)
            {
            }
        }

        private void WizardHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelpHelper();
        }

        private void MyBase_HelpRequested(object sender, HelpEventArgs e)
        {
            ShowHelpHelper();
            // Marking the event handled stops it from being passed on to parent controls after the
            // wizard's own help is shown.
            e.Handled = true;
        }

        private void ListViewTargets_ColumnClick(object o, ColumnClickEventArgs e)
        {
            // A click on the column already sorted flips the direction, and a different column
            // always starts ascending. Example: two clicks on column 2 sort it ascending and then
            // descending, and a click on column 0 after that goes back to ascending.
            if (e.Column == lastColumnSorted)
            {
                SortOrderAscending = !SortOrderAscending;
            }
            else
            {
                SortOrderAscending = true;
            }

            SortOrder order = SortOrder.Ascending;
            if (!SortOrderAscending)
            {
                order = SortOrder.Descending;
            }
            SortListViewTargets(e.Column, order);
        }

        private void SortListViewTargets(int SortedColumnIdx, SortOrder SortedOrder)
        {
            SetCursor(true);
            // Assigning a new comparer makes the ListView re-sort its items at once, and the wait
            // cursor is shown around this step.
            ListViewTargets.ListViewItemSorter = new ListViewItemComparer(SortedColumnIdx, SortedOrder == SortOrder.Ascending);
            lastColumnSorted = SortedColumnIdx;
            LViewUtil.UpdateHeader(ListViewTargets, lastColumnSorted, SortedOrder);
            lastColumnSortedOrder = SortedOrder;
            SetCursor(false);
        }

        public void SetCursor(bool isBusy)
        {
            // Invoke runs GlobalCursor on the thread that owns the form and blocks until it
            // finishes.
            Invoke(new SetCursorCallback(GlobalCursor), new object[] { isBusy });
        }

        public void GlobalCursor(bool isBusy)
        {
            // When busy, the wait cursor is set on the application, the tab control and the
            // progress box; otherwise the progress box gets its text I-beam back.
            if (isBusy)
            {
                Cursor.Current = Cursors.WaitCursor;
                TabControlWizard.Cursor = Cursors.WaitCursor;
                TextBoxProgress.Cursor = Cursors.WaitCursor;
                return;
            }
            Cursor.Current = Cursors.Default;
            TabControlWizard.Cursor = Cursors.Default;
            TextBoxProgress.Cursor = Cursors.IBeam;
        }

        private enum ProcessStatusEnum
        {
            sNotStarted = 0,
            sProcessing = 1,
            sPausing = 2,
            sPaused = 3,
            sExiting = 4,
            sFinished = 5,
        }

        public delegate void SetCursorCallback(bool isBusy);

        private enum TabPageEnum
        {
            IntroPage = 0,
            SourceSelectionPage = 1,
            TargetSelectionPage = 2,
            OptionPage = 3,
            SummaryPage = 4,
            ProgressPage = 5,
            CompletePage = 6,
        }
    }
}
