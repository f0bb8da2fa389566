/*
 * Four doubles in declared order (left, top, width, height) for native interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore;

[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct UiaRect
{
	public double left;

	public double top;

	public double width;

	public double height;
}
