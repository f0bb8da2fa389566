namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// Where a control shows its text.
	/// </summary>
	public enum ElementLocations
	{
		Left,
		Top
	}
}
