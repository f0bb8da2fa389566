namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// What a rule button does besides running its rule.
	/// </summary>
	public enum RuleButtonBehavior
	{
		RunRule,
		ApplyValuesAndRunRule,
		ApplyValuesCloseAndRunRule,
		CloseAndRunRule
	}
}
