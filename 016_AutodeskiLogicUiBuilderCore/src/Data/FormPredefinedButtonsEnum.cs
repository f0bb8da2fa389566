namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// The buttons a form shows at its bottom.
	/// </summary>
	public enum FormPredefinedButtonsEnum
	{
		None,
		Done,
		OkCancel,
		OkCancelApply
	}
}
