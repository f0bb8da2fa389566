/*
 * Declares IDispatch and DISPPARAMS by hand for late-bound COM calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// Field order and types follow the native DISPPARAMS layout: a pointer to the argument
    /// VARIANTs, a pointer to the named argument DISPIDs, then the two counts.
    /// </summary>
    internal struct DISPPARAMS
    {
        public IntPtr rgvarg;
        public IntPtr rgdispidNamedArgs;
        public int cArgs;
        public int cNamedArgs;
    }

    /// <summary>
    /// Declared as IUnknown-based with the four IDispatch methods in vtable order; the GUID is the
    /// standard IDispatch IID.
    /// </summary>
    [ComImport, Guid("00020400-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDispatch
    {
        void GetTypeInfoCount(out int pctinfo);
        void GetTypeInfo(int iTInfo, int lcid, out IntPtr ppTInfo);
        void GetIDsOfNames(ref Guid riid, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] rgszNames, int cNames, int lcid, [MarshalAs(UnmanagedType.LPArray)] int[] rgDispId);

        /// <summary>
        /// PreserveSig hands Invoke's HRESULT back to the caller, while the other methods throw on
        /// a failing HRESULT.
        /// </summary>
        [PreserveSig]
        int Invoke(int dispIdMember, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, int lcid, int wFlags, ref DISPPARAMS pDispParams, ref object pVarResult, IntPtr pExcepInfo, IntPtr puArgErr);
    }
}
