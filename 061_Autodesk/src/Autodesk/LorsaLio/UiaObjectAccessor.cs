using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using LorsaLio.Uia;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// Keeps the accessible object of each window handle, so a window's UIA request is answered by
    /// the same provider tree every time.
    /// </summary>
    public static class UiaObjectAccessor
    {
        private const int WM_GETOBJECT = 0x003D;

        private static readonly Dictionary<IntPtr, UiaAccessibleObjectBase> s_Accessibles = new Dictionary<IntPtr, UiaAccessibleObjectBase>();

        /// <summary>
        /// True for the message UIA sends a window to ask for its provider.
        /// </summary>
        public static bool IsGetUiaObject(Message m)
        {
            return m.Msg == WM_GETOBJECT && (int)(long)m.LParam == UiaCoreProviderApi.RootObjectId;
        }

        public static void AddAccessible(UiaAccessibleObjectBase accessible)
        {
            if (accessible != null && accessible.OwnerHandle != IntPtr.Zero)
            {
                s_Accessibles[accessible.OwnerHandle] = accessible;
            }
        }

        /// <summary>
        /// Registers a form's accessible and builds the accessibles of its controls beneath it.
        /// </summary>
        public static void AddFormAcessible(FormAccessible formAccessible)
        {
            AddAccessible(formAccessible);
            CreateChildControlAccessible(formAccessible.Owner, formAccessible);
        }

        public static UiaAccessibleObjectBase TryGetAccessible(IntPtr handle)
        {
            return s_Accessibles.TryGetValue(handle, out UiaAccessibleObjectBase accessible) ? accessible : null;
        }

        public static void Detach(IntPtr handle)
        {
            s_Accessibles.Remove(handle);
        }

        /// <summary>
        /// Gives each child control of the control an accessible under the parent: the type a
        /// provider maps its role to, else the base wrapper; controls that have one already are kept.
        /// </summary>
        public static void CreateChildControlAccessible(Control control, UiaAccessibleObjectBase parent)
        {
            foreach (Control child in control.Controls)
            {
                if (TryGetAccessible(child.Handle) != null)
                {
                    continue;
                }

                UiaAccessibleObjectBase accessible = UiaAccessibleFactory.CreateControlAccessible(child, parent);
                if (accessible == null)
                {
                    accessible = new UiaAccessibleObjectBase(child, parent);
                    AddAccessible(accessible);
                }

                CreateChildControlAccessible(child, accessible);
            }
        }

        /// <summary>
        /// Runs the action after the current UIA call returns, so the client is not blocked by it.
        /// </summary>
        public static void InvokeAsync(Action action)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(_ => action());
            }
        }
    }
}
