/*
 * Wraps a native cursor handle and treats zero or -1 as invalid. DestroyCursor runs on release
 * only when bIsShared is false, because the base class is told it owns the handle only in that
 * case.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Security;

namespace Autodesk.Inventor.UIModel.Browser
{
    internal sealed class SafeCursorHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeCursorHandle(IntPtr cursorHandle, bool bIsShared = true)
            : base(!bIsShared)
        {
            SetHandle(cursorHandle);
        }

        protected override bool ReleaseHandle()
        {
            NativeMethods.DestroyCursor(this.handle);
            return true;
        }
    }
}
