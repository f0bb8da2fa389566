namespace Autodesk.iLogic.CommonUI.Utility
{
	/// <summary>
	/// The host's help viewer that the help buttons open topics in; the add-in sets it when it starts.
	/// </summary>
	[System.CLSCompliant(false)]
	public static class HelpButton
	{
		public static Inventor.HelpManager HelpManager { get; set; }
	}
}
