namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The list that the rule compiler fills with the errors and warnings of a rule, each under the
    /// source (the rule, an external file, another rule) set last.
    /// </summary>
    public interface IRuleErrorList
    {
        void SetSource(RuleSourceType sourceType, string sourceName);

        void AddErrorMessage(int lineNumber, int column, bool isWarning, string errorNumber, string message);
    }
}
