/*
 * Outlining actions: toggle one or all regions, stop, start automatic outlining, or collapse to
 * definitions.
 */
namespace iLogic.Controls
{
	public enum OutliningAction
	{
		ToggleExpansion,
		ToggleAll,
		Stop,
		StartAutomatic,
		CollapseToDefinitions
	}
}
