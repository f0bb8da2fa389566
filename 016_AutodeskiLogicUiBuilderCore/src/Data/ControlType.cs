namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// The editor that a parameter control shows.
	/// </summary>
	public enum ControlType
	{
		TextBox,
		ComboBox,
		ListBox,
		RadioGroup,
		CheckBox,
		TrueOrFalse,
		TrackBar
	}
}
