namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What the class of a compiled rule implements; the rule compiler runs it in this order:
    /// SetHost, RuleParametersInit, Main, RuleParametersOutput.
    /// </summary>
    public interface IRuleInterface
    {
        void SetHost(IRulesHost host);

        void RuleParametersInit();

        void Main();

        void RuleParametersOutput();
    }
}
