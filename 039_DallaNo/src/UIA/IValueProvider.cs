/*
 * Declares a COM interface whose members map, in declaration order, to native vtable slots for
 * reading and setting an element's value, so reordering members would call the wrong slots.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore;

/// <summary>Exposes a method to set the value of an element.</summary>
[ComImport]
[Guid("C7935180-6FB3-4201-B174-7DF73ADBF64A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IValueProvider {
    /// <summary>
    /// The string is passed as a null-terminated UTF-16 pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetValue([In, MarshalAs(UnmanagedType.LPWStr)] string val);

    [DispId(0x60010001)]
    string Value {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get;
    }

    /// <summary>
    /// Read as an int rather than a bool, so callers test for nonzero.
    /// </summary>
    [DispId(0x60010002)]
    int IsReadOnly {
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
    }
}
