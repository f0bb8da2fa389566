/*
 * Wraps the native Centrum pointer obtained at construction and forwards each call to a
 * NativeMethods function with that pointer, wrapping returned library configs in
 * ManagedLibraryConfig. GC.KeepAlive after each call keeps the wrapper reachable until the native
 * call has returned.
 */
using System;
using System.Runtime.CompilerServices;

namespace C4
{
	public class ManagedCentrum
	{
		unsafe Centrum* mpCentrum;

		public unsafe ManagedCentrum()
		{
			this.mpCentrum = null;
			this.mpCentrum = NativeMethods.GetCentrum();
			GC.KeepAlive(this);
		}

        public unsafe ManagedLibraryConfig GetLibraryConfig()
        {
            ManagedLibraryConfig result = new ManagedLibraryConfig(NativeMethods.CentrumGetLibraryConfig((Centrum*)this.mpCentrum));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe ManagedLibraryConfig GetLibraryConfigInherited()
        {
            ManagedLibraryConfig result = new ManagedLibraryConfig(NativeMethods.CentrumGetLibraryConfigInherited((Centrum*)this.mpCentrum));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe bool Refresh()
        {
            Centrum* ptr = (Centrum*)this.mpCentrum;
            // Only Refresh checks the pointer; a null pointer returns false without calling native
            // code.
            if (ptr == null)
            {
                return false;
            }
            bool result = NativeMethods.CentrumRefresh(ptr);
            GC.KeepAlive(this);
            return result;
        }

    }
}
