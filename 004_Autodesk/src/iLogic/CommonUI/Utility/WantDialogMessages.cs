using Autodesk.iLogic.Runtime;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Autodesk.iLogic.CommonUI.Utility
{
    /// <summary>
    /// Message processor that fixes combobox dropdown and editbox ESC and ENTER 
    /// for <see cref="System.Windows.Forms.Integration.ElementHost"/>.
    /// </summary>
    public class WantDialogMessages : NativeWindow
    {
        /// <summary>
        /// Flags can be combined; each bit independently adds its DLGC code to the WM_GETDLGCODE
        /// answer.
        /// </summary>
        [Flags]
        public enum Flags
        {
            WantEscEnter = 1,
            WantArrows = 2,
        }

        readonly Flags m_flags;

        const int WmKeydown = 0x0100;
        const int VkEsc = 0x1B;
        const int VkEnter = 0x0D;
        const int DlgcWantArrows = 0x0001;
        const int DlgcWantMessage = 0x0004;


        public WantDialogMessages(Control control, Flags flags)
        {
            m_flags = flags;

            // attach if Handle exists
            if (control.IsHandleCreated)
                AssignHandle(control.Handle);
        }

        /// <summary>
        /// Calls the default procedure first so the control's own dialog code is kept and the
        /// wanted bits are only OR-ed onto it.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            base.WndProc(ref msg);

            ProcessMessage(ref msg, m_flags);
            // msg.Result has been modified in ProcessMessage
            
            if (msg.Msg == 0x2) // WM_DESTROY
                ReleaseHandle();
        }

        /// <summary>
        /// Static so a control with its own WndProc can apply the same rules without subclassing.
        /// </summary>
        public static void ProcessMessage(ref Message msg, Flags flags)
        {
            if (msg.Msg == 0x0087) // WM_GETDLGCODE
            {
                // A zero LParam means the query is not about a specific key, so the control's own
                // answer is left unchanged.
                if (msg.LParam == IntPtr.Zero) 
                    return; // no associated message

                object o = msg.GetLParam(typeof(MSG));
                if (o == null) 
                    return; // cannot get message

                // note, we want to process raw messages only, not related to mnemonic, 
                // because mnemonic is processed by IsInputKey() which is inheritored from Control
                var m = (MSG)o;
                if (flags.HasFlag(Flags.WantEscEnter) && m.message == WmKeydown)
                {
                    if ((int)m.wParam == VkEsc || (int)m.wParam == VkEnter)
                        msg.Result = (IntPtr)((int)msg.Result | DlgcWantMessage);
                }
                
                if (flags.HasFlag(Flags.WantArrows))
                {
                    // Arrow keys are claimed for every message kind, not only key-downs.
                    msg.Result = (IntPtr)((int)msg.Result | DlgcWantArrows);
                }
            }
        }
    }
}
