/*
 * Values follow declaration order: Off 0, On 1, Indeterminate 2.
 */
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore;

public enum ToggleState
{
	ToggleState_Off,
	ToggleState_On,
	ToggleState_Indeterminate
}
