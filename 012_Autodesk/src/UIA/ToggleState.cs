using System.Runtime.InteropServices;

namespace UIA;

/// <summary>
/// Values 0, 1 and 2 must stay in this order to match the native enum.
/// </summary>
[TypeIdentifier("930299ce-9965-4dec-b0f4-a54848d4b667", "UIA.ToggleState")]
public enum ToggleState
{
	ToggleState_Off,
	ToggleState_On,
	ToggleState_Indeterminate
}
