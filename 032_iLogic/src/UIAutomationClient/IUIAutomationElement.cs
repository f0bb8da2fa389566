using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
	/// <summary>
	/// Minimal COM import exposing only CurrentAutomationId. The GUID and DispId must match the UI
	/// Automation interface.
	/// </summary>
	[ComImport]
	[Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IUIAutomationElement
	{
		[DispId(1610678298)]
		string CurrentAutomationId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
