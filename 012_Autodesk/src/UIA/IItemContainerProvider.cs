/*
 * COM declaration of the item-container interface that TabPageAccessible implements, matched by
 * its GUID. FindItemByProperty returns the next element after pStartAfter whose property matches
 * Value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace interop.UIAutomationCore;

[ComImport]
[Guid("E747770B-39CE-4382-AB30-D8FB3F336F24")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IItemContainerProvider
{
	[return: MarshalAs(UnmanagedType.Interface)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	IRawElementProviderSimple FindItemByProperty([In][MarshalAs(UnmanagedType.Interface)] IRawElementProviderSimple pStartAfter, [In] int propertyId, [In][MarshalAs(UnmanagedType.Struct)] object Value);
}
