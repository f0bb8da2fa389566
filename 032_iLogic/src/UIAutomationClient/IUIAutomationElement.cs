using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
	/// <summary>
	/// Minimal COM import used only for CurrentAutomationId. The GUID must match the UI Automation
	/// interface, and calls bind by vtable slot, so the 26 members before it hold their slots; nothing calls them.
	/// </summary>
	[ComImport]
	[Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IUIAutomationElement
	{
		void SetFocus(); void GetRuntimeId(); void FindFirst(); void FindAll(); void FindFirstBuildCache(); void FindAllBuildCache();
		void BuildUpdatedCache(); void GetCurrentPropertyValue(); void GetCurrentPropertyValueEx(); void GetCachedPropertyValue();
		void GetCachedPropertyValueEx(); void GetCurrentPatternAs(); void GetCachedPatternAs(); void GetCurrentPattern();
		void GetCachedPattern(); void GetCachedParent(); void GetCachedChildren(); void get_CurrentProcessId();
		void get_CurrentControlType(); void get_CurrentLocalizedControlType(); void get_CurrentName(); void get_CurrentAcceleratorKey();
		void get_CurrentAccessKey(); void get_CurrentHasKeyboardFocus(); void get_CurrentIsKeyboardFocusable(); void get_CurrentIsEnabled();

		[DispId(1610678298)]
		string CurrentAutomationId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
