namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// Opens the rule that a rule button runs in the host's rule editor.
	/// </summary>
	public interface RuleConnector
	{
		void EditRule(string ruleName);

		void EditExternalRule(string relativePath);
	}
}
