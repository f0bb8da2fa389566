/*
 * Base for commands that run inside an Inventor InteractionEvents session, optionally with a
 * WinForms dialog. Executing the command starts the interaction events. The activate handler marks
 * the button as pressed, builds the dialog and calls OnActivate. The terminate handler releases
 * the events, then defers OnTerminate and closing the dialog until no document close is in
 * progress. All instances share one static CloseDocumentTracker, created by Activate and dropped
 * by Deactivate. Closing the form terminates the command, and terminating the command closes the
 * form; two flags keep the two paths from blocking each other.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.InventorAddins.Common
{
    [CLSCompliant(false)]
    public abstract partial class InteractiveCommand : Command
    {
        /// <summary>
        /// Set through Dialog, usually from a CreateDialog override; CloseDialog closes it and
        /// resets it to null.
        /// </summary>
        private Form m_dlg;
        /// <summary>
        /// True when Inventor ended the command rather than the form, so OnFormClosing forces the
        /// close through.
        /// </summary>
        private bool m_commandTerminated;
        /// <summary>
        /// True when the form's closing started the termination, so the terminate handler leaves
        /// m_commandTerminated false.
        /// </summary>
        private bool m_formClosing;

        private Inventor.InteractionEvents m_interactionEvents;

        /// <summary>
        /// Null before Activate and after Deactivate; while it is null, Cleanup never calls
        /// FinishCleanup.
        /// </summary>
        private static CloseDocumentTracker s_closeDocumentTracker;

        protected InteractiveCommand(Inventor.Application application)
            : base(application)
        {
            // Runs on every construction once Activate has created the tracker.
            if (s_closeDocumentTracker != null)
            {
                s_closeDocumentTracker.EnsureEventHandler();
            }
        }

        protected override void OnExecuteCommand()
        {
            // With no open document, execution returns without starting interaction events.
            if (ThisApplication.ActiveDocument == null)
            {
                return;
            }

            // Setup must come first because Start is called on the field it fills.
            SetupInteractionEvents();
            m_interactionEvents.Start();
        }

        protected override void OnTerminateCommand()
        {
            // Null when execution returned early because no document was open.
            if (m_interactionEvents != null)
            {
                m_interactionEvents.Stop();
            }
        }


        protected Form Dialog
        {
            get
            {
                return m_dlg;
            }
            set
            {
                m_dlg = value;
            }
        }

        protected Inventor.InteractionEvents InteractionEvents
        {
            get
            {
                return m_interactionEvents;
            }
        }
        
        private void InitDialog()
        {
            CreateDialog();
            // The flags are reset only when a dialog exists.
            if (m_dlg != null)
            {
                m_dlg.FormClosing += OnFormClosing;
                m_commandTerminated = false;
                m_formClosing = false;
            }
        }

        private void CloseDialog()
        {
            if (m_dlg != null)
            {
                // Close raises FormClosing, which OnFormClosing handles before the reference is
                // cleared.
                m_dlg.Close();
                m_dlg = null;
            }
        }

        /// <summary>
        /// Override to build the form and assign it to Dialog; the default leaves Dialog null, so
        /// the command runs without a form.
        /// </summary>
        protected virtual void CreateDialog()
        {
        }

        private void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Inventor already ended the command, so any cancel set by another FormClosing handler
            // is overridden.
            if (m_commandTerminated)
            {
                e.Cancel = false;
            }
            else
            {
                // A user close that an earlier handler cancelled leaves the command running.
                if (e.Cancel)
                {
                    return;
                }
            }
            // Marks the form as the trigger before Terminate, so the terminate handler does not
            // treat this as an Inventor-side end.
            m_formClosing = true;
            Terminate();
        }

        /// <summary>
        /// Call to activate the command if command should be cancelled, call Terminate
        /// </summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>
        /// Called when the Inventor command is about to end
        /// </summary>
        protected virtual void OnTerminate()
        {
        }

        /// <summary>
        /// Called when the Inventor command is suspended.
        /// </summary>
        protected virtual void OnSuspend()
        {
        }

        /// <summary>
        /// Called when the Inventor command is resumed.
        /// </summary>
        protected virtual void OnResume()
        {
        }

        /// <summary>
        /// Origin of a help request, taken from the HelpContext entry in Inventor's help event.
        /// </summary>
        protected enum HelpSource
        {
            F1 = 0,
            HowTo = 1
        }

        protected virtual void OnHelp(HelpSource source)
        {
            // The default shows the same help for both sources.
            ShowHelp();
        }

        private void InteractionEvents_OnActivate()
        {
            // Raised before the dialog is built, so listeners see the pressed state even if
            // activation throws.
            OnButtonPressedChanged(true);
            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                InitDialog();
                OnActivate();
            }
            catch(CommandCanceledException)
            {
                // A cancel ends the command and is rethrown to the caller.
                Terminate();
                throw;
            }
            catch (CommandAbortedException e)
            {
                // An abort ends the command; the exception is stored in CommandExecutionException
                // instead of propagating.
                Terminate();
                CommandExecutionException = e;
            }
        }

        private void InteractionEvents_OnTerminate()
        {
            // Only an Inventor-side end sets this, so the later dialog close cannot be cancelled.
            if (!m_formClosing)
            {
                m_commandTerminated = true;
            }
            // OnTerminate and closing the dialog may be deferred, but the button-released
            // notification below is raised at once.
            Cleanup();

            OnButtonPressedChanged(false);
        }

        protected virtual void OnButtonPressedChanged(bool pressed)
        {
            // Copying the delegate to a local first keeps a handler that unsubscribes between the
            // check and the call from causing a null invocation.
            EventHandler<ButtonPressedChangedEventArgs> handler = ButtonPressedChanged;
            if (handler != null)
            {
                handler(this, new ButtonPressedChangedEventArgs(pressed));
            }
        }

        public event EventHandler<ButtonPressedChangedEventArgs> ButtonPressedChanged;

        //call this from Plugin Activate passing in the ThisApplication
        public static void Activate(Inventor.Application app)
        {
            //we need to track if Inventor has closed out a document before we finish cleaning up
            //the command CommandInProgress

            s_closeDocumentTracker = new CloseDocumentTracker(app);
        }

        /// <summary>
        /// Clears the tracker's reference to Inventor's application events and drops the shared
        /// tracker.
        /// </summary>
        public static void Deactivate()
        {
            if (s_closeDocumentTracker != null)
            {
                s_closeDocumentTracker.Detach();
            }
            s_closeDocumentTracker = null;
        }

        private void Cleanup()
        {
            // The interaction events are released at once; only FinishCleanup waits for pending
            // document closes.
            CleanupInteractionEvents();

            if (s_closeDocumentTracker != null)
            {
                // Example: a document's before-close has fired but its after-close has not, so the
                // counter is 1 and FinishCleanup is queued; the after-close brings the counter to
                // 0 and runs it.
                s_closeDocumentTracker.InvokeAfterPendingClose(FinishCleanup);
            }
        }

        private void FinishCleanup()
        {
            // OnTerminate runs while the dialog is still open; the dialog is closed afterwards.
            OnTerminate();
            CloseDialog();
        }

        private void InteractionEvents_OnSuspend()
        {
            OnSuspend();
        }

        private void InteractionEvents_OnResume()
        {
            OnResume();
        }

        private void InteractionEvents_OnHelp(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
            // A HelpContext of "HowTo" maps to HowTo; any other string maps to F1.
            OnHelp((string)Context["HelpContext"]== "HowTo" ? HelpSource.HowTo : HelpSource.F1);
        }


        /// <summary>
        /// Tracks documents being closed so that queued methods run only after all pending closes have finished.
        /// </summary>
        private partial class CloseDocumentTracker 
        {
            /// <summary>
            /// Counts close notifications that have started but not finished; nonzero means a close
            /// is under way.
            /// </summary>
            private int m_closeInProgressCounter;
            /// <summary>
            /// Cleanups waiting for the counter to return to zero.
            /// </summary>
            private ICollection<MethodInvoker> m_closePendingMethodQueue = new List<MethodInvoker>();
            private bool m_eventHandlerAdded;
            private Inventor.ApplicationEvents mobjApplicationEvents;

            public CloseDocumentTracker(Inventor.Application app)
            {
                mobjApplicationEvents = app.ApplicationEvents;
            }

            internal void InvokeAfterPendingClose(MethodInvoker method)
            {
                // With no close in progress, the method runs immediately on the caller's stack.
                if (m_closeInProgressCounter == 0)
                {
                    method.Invoke();
                }
                else
                {
                    QueueMethodAfterPendingClose(method);
                }
            }

            private void QueueMethodAfterPendingClose(MethodInvoker method)
            {
                m_closePendingMethodQueue.Add(method);
            }

            private void mobjApplicationEvents_OnCloseDocument(Inventor._Document DocumentObject, string FullDocumentName, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
            {
                HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;

                // Overlapping closes each add one; two before-events followed by one after-event
                // leave the counter at 1, so nothing runs until the second after-event.
                if (BeforeOrAfter == Inventor.EventTimingEnum.kBefore)
                {
                    ++m_closeInProgressCounter;
                }
                else
                {
                    --m_closeInProgressCounter;
                    if (m_closeInProgressCounter == 0)
                    {
                        if (m_closePendingMethodQueue.Count > 0)
                        {
                            //wrap this in a try/finally so that if we thow out we won't get stuck in a 
                            //state where the app can't be used because documents can't be closed.
                            try
                            {
                                // Runs the queued methods in the order they were added; an
                                // exception skips the remaining ones, is swallowed, and the queue
                                // is still cleared.
                                foreach (MethodInvoker m in m_closePendingMethodQueue)
                                {
                                    m();
                                }
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                m_closePendingMethodQueue.Clear();
                            }
                        }
                    }
                }
            }

            public void Detach()
            {
                // Drops the reference to Inventor's ApplicationEvents; the finalizer calls this as
                // well.
                mobjApplicationEvents = null;
            }

            ~CloseDocumentTracker()
            {
                Detach();
            }
        }



    }



    /// <summary>
    /// Event data for ButtonPressedChanged: true when the command activates, false after its
    /// terminate handler has run.
    /// </summary>
    public class ButtonPressedChangedEventArgs : EventArgs
    {
        public ButtonPressedChangedEventArgs(bool pressed)
        {
            this.ButtonPressed = pressed;
        }
        public bool ButtonPressed { get; private set; }
    }
}
