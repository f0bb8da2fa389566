/*
 * Wraps a caller-supplied native Library pointer and exposes its properties through NativeMethods
 * calls; the class neither allocates nor frees that pointer. Each string getter reads a native
 * CString's character buffer and copies it into a new managed string, while the int and bool
 * getters return the native value as is. GC.KeepAlive follows every native call so the wrapper
 * stays reachable until the call completes.
 */
using System;
using System.Runtime.CompilerServices;

namespace C4
{
	public class ManagedLibrary
	{
		/// <summary>
		/// Stored without a null check; every getter passes it to native code, so it must stay
		/// valid for the wrapper's lifetime.
		/// </summary>
		unsafe Library* mpLibrary;

		public unsafe ManagedLibrary(Library* pLibrary)
		{
			this.mpLibrary = null;
			this.mpLibrary = pLibrary;
		}

        public unsafe string GetLibraryName()
        {
            // new string(char*) copies characters up to the first null terminator, so the result
            // no longer depends on the native buffer once this returns.
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetLibraryName((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetDisplayName()
        {
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetDisplayName((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetDefaultLanguage()
        {
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetDefaultLanguage((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetLibraryId()
        {
            // The id is read here as a string, apart from the int that GetLongId returns.
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetLibraryId((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetRevisionId()
        {
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetRevisionId((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetDisplayVersion()
        {
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetDisplayVersion((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe string GetServerName()
        {
            string result = new string(NativeMethods.CStringGetString(NativeMethods.LibraryGetServerName((Library*)this.mpLibrary)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int GetLongId()
        {
            int result = NativeMethods.LibraryGetLongId((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Each bool getter passes the native flag straight through; nothing is cached, so every
        /// call goes to native code again.
        /// </summary>
        public unsafe bool GetIsReadOnly()
        {
            bool result = NativeMethods.LibraryGetIsReadOnly((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsConfigured()
        {
            bool result = NativeMethods.LibraryGetIsConfigured((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsConfiguredAsMain()
        {
            bool result = NativeMethods.LibraryGetIsConfiguredAsMain((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsConfiguredAsInherited()
        {
            bool result = NativeMethods.LibraryGetIsConfiguredAsInherited((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsAvailable()
        {
            bool result = NativeMethods.LibraryGetIsAvailable((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsStandard()
        {
            bool result = NativeMethods.LibraryGetIsStandard((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool GetIsMigrated()
        {
            bool result = NativeMethods.LibraryGetIsMigrated((Library*)this.mpLibrary);
            GC.KeepAlive(this);
            return result;
        }
    }
}
