/*
 * COM declaration for selectable items. In an IUnknown-based interface, members map to vtable
 * slots in declared order, so reordering them breaks native calls. IsSelected is an int, with
 * nonzero meaning selected.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore;

[ComImport]
[Guid("2ACAD808-B2D4-452D-A407-91FF1AD167B2")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface ISelectionItemProvider
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Select();

	[MethodImpl(MethodImplOptions.InternalCall)]
	void AddToSelection();

	[MethodImpl(MethodImplOptions.InternalCall)]
	void RemoveFromSelection();

	[DispId(1610678275)]
	int IsSelected
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1610678276)]
	IRawElementProviderSimple SelectionContainer
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}
}
