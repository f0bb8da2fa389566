/*
 * Wraps a native library description and reads its display name by treating the description
 * pointer itself as a pointer to a native CString.
 */
using System;
using System.Runtime.CompilerServices;

namespace C4
{
	public class ManagedLibraryDescription
	{
		unsafe CLibraryDescription* m_pLibraryDescription;

		public unsafe ManagedLibraryDescription(CLibraryDescription* pLibraryDescription)
		{
			this.m_pLibraryDescription = pLibraryDescription;
		}

		public unsafe string GetDisplayName()
		{
			string result = new string(NativeMethods.CStringGetString((ATL.CString*)this.m_pLibraryDescription));
			GC.KeepAlive(this);
			return result;
		}
	}
}
