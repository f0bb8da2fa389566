using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Interop;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Common.WinAPI;
using System.Runtime.InteropServices;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Installs a windows hook on a dialog to manage keyboard events.
    /// </summary>
    public class DialogHook : IDisposable
    {
        /// <summary>
        /// One hook per form, keyed by the Form instance. There is no locking: every access shown
        /// comes from Install and the form's handle events.
        /// </summary>
        static Dictionary<Form, DialogHook> InstalledHooks = new Dictionary<Form, DialogHook>();

        /// <summary>
        /// Installs the dialog hook on the windows form.
        /// </summary>
        /// <param name="form"></param>
        public static void Install(Form form)
        {
            if(form == null)
            {
                throw new ArgumentNullException("form");
            }

            // Installing again for a form that already has a hook does nothing.
            if(InstalledHooks.ContainsKey(form))
            {
                return;
            }
            
            if(form.Handle == System.IntPtr.Zero)
            {
                form.HandleCreated += new EventHandler(WinForm_HandleCreated);
            }
            else
            {
                installHookForForm(form);
            }            
        }


        static void WinForm_HandleCreated(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            
            installHookForForm(form);
            
            // Delegates to the same static method compare equal, so this removes the subscription
            // added in Install. The hook is then installed only once for this handle.
            form.HandleCreated -= new EventHandler(WinForm_HandleCreated);
        }


        static void installHookForForm(Form form)
        {
            DialogHook hook = new DialogHook(form);
            
            hook.Install();
            
            // Listen for form close event to remove the hook, the HandleDestroyed 
            // event is the last event that is sent for the window
            form.HandleDestroyed += new EventHandler(Form_HandleDestroyed);

            InstalledHooks[form] = hook;
        }


        static void Form_HandleDestroyed(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            
            // The indexer throws KeyNotFoundException if the form has no entry.
            DialogHook hook = InstalledHooks[form];
            
            // The native hook is removed before the wrapper is disposed, and the map entry is
            // dropped afterwards.
            hook.Uninstall();
            hook.Dispose();
            
            InstalledHooks.Remove(form);
            
            form.HandleDestroyed -= new EventHandler(Form_HandleDestroyed);
        }

        IntPtr handle;
        LocalWindowsHook localWinHook;
        Form m_winForm;

        /// <summary>
        /// Creates the dialog hook instance
        /// </summary>
        /// <param name="form"></param>
        public DialogHook(Form form): this(form.Handle)
        {
            m_winForm = form;
        }


        /// <summary>
        /// Creates the dialog hook instance
        /// </summary>
        /// <param name="handle"></param>
        public DialogHook(IntPtr handle)
        {
            this.handle = handle;

            // WH_GETMESSAGE sees each message as this thread's GetMessage or PeekMessage retrieves
            // it.
            localWinHook = new LocalWindowsHook(HookType.WH_GETMESSAGE);
            localWinHook.HookInvoked += new EventHandler<HookEventArgs>(localWinHook_HookInvoked);
        }

        /// <summary>
        /// Installs the local key hook needed for dialog keyboard handling.
        /// </summary>
        public void Install()
        {
            localWinHook.Install();
            this.Enabled = true;
        }


        /// <summary>
        /// Uninstalls the dialog hook.
        /// </summary>
        public void Uninstall()
        {
            localWinHook.Uninstall();
            this.Enabled = false;
        }
        
        /// <summary>
        /// Indicates whether the dialog hook is enabled or disabled
        /// </summary>
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Handles a HookInvokes to listen for keyboard events for a given window handle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void localWinHook_HookInvoked(object sender, HookEventArgs e)
        {
            // Enabled lets the installed hook pass every message through untouched.
            if(!this.Enabled)
                return;

            // PM_REMOVE
            if(e.HookCode >= 0 && (new IntPtr(1) == e.wParam))
            {
                MSG msg = (MSG)Marshal.PtrToStructure(e.lParam, typeof(MSG));
                
                if(WinAPI.IsKeyboardMessage(msg.message))
                {
                    // Only Tab is routed to IsDialogMessage. Other keys reach the form's normal
                    // handling.
                    if((int)msg.wParam == (int)Keys.Tab)
                    {
                        // Let Win32 call IsDialogMessage so it can process the keyboard messages for the dialog
                        if(WinAPI.NativeMethods.IsDialogMessage(handle, ref msg))
                        {
                            // Zeroing the message turns it into WM_NULL, so the window does not
                            // process the Tab a second time.
                            clearMessage(ref msg);   
                        }
                    }
                    // msg is a managed copy, so changes reach the queued message only once written
                    // back here.
                    Marshal.StructureToPtr(msg, e.lParam, true);
                }
            }
        }

        void clearMessage(ref MSG msg)
        {
            msg.message = 0;
            msg.lParam = IntPtr.Zero;
            msg.wParam = IntPtr.Zero;
        }

        #region IDisposable Members
        /// <summary>
        /// To detect redundant calls.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">True if we are explicitly disposing the object.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    localWinHook.Dispose();
                }

                disposed = true;
            }
        }
        #endregion
    }
}
