namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// Where a control's caption stands in its space.
	/// </summary>
	public enum TextAlignment
	{
		Left,
		Center,
		Right,
	}
}
