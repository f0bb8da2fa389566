using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UIA;

/// <summary>
/// Four doubles in sequence, 32 bytes, matching the native rectangle layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 8)]
[TypeIdentifier("930299ce-9965-4dec-b0f4-a54848d4b667", "UIA.UiaRect")]
public struct UiaRect
{
	public double left;

	public double top;

	public double width;

	public double height;
}
