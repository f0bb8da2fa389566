/*
 * Wraps a native library configuration pointer and passes an XML string, or a clear request, to
 * native code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace C4
{
	public class ManagedLibraryConfig
	{
		unsafe CLibraryConfig* m_pLibraryConfig;

		public unsafe ManagedLibraryConfig(CLibraryConfig* pLibraryConfig)
		{
			this.m_pLibraryConfig = pLibraryConfig;
		}

		public unsafe void ReadFromXml(string strLibConfigXml)
		{
			// The BSTR is freed before the result is checked, so it is released even when a
			// negative result then throws.
			char* value = (char*)Marshal.StringToBSTR(strLibConfigXml).ToPointer();
			int num = NativeMethods.LibraryConfigReadFromXml(this.m_pLibraryConfig, value);
			Marshal.FreeBSTR((IntPtr)((void*)value));
			if (num < 0)
			{
				throw new Exception("Failed to read from config xml");
			}
			GC.KeepAlive(this);
		}

		public unsafe void Clear()
		{
			NativeMethods.LibraryConfigClear(this.m_pLibraryConfig);
			GC.KeepAlive(this);
		}
	}
}
