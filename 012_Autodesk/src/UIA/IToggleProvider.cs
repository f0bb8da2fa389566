using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore;

/// <summary>
/// COM toggle pattern; slot order must stay Toggle then the getter.
/// </summary>
[ComImport]
[Guid("56D00BD0-C4F4-433C-A836-1A52A57E0892")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IToggleProvider
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Toggle();

	[DispId(1610678273)]
	ToggleState ToggleState
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}
}
