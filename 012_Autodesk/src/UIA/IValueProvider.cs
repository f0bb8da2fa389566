/*
 * COM value interface in namespace UIA, marked for type equivalence by GUID. IsReadOnly is an int
 * here, so the wrappers with a bool IsReadOnly implement a different IValueProvider.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UIA;

[ComImport]
[Guid("C7935180-6FB3-4201-B174-7DF73ADBF64A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[TypeIdentifier]
public interface IValueProvider
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	void SetValue([In][MarshalAs(UnmanagedType.LPWStr)] string val);

	[DispId(1610678273)]
	string Value
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1610678274)]
	int IsReadOnly
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}
}
