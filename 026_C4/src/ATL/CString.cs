/*
 * Mirrors an 8-byte native string object and gives a static hook that hands its pointer to native
 * destruction.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL 
{
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    struct CString
    {
        long vpCStrData;

        public static unsafe void _Destroy(CString* str)
        {
            NativeMethods.CStringDestroy(str);
        }
    }
}
