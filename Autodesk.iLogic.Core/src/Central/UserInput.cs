namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The add-in's user input events as the core sees them (iLogicCentral.UserInput): a user command begins and
    /// ends, the rules that a command ran are counted, and whether the host updates a document that it opens.
    /// </summary>
    public interface UserInput
    {
        bool WithinUpdateDuringOpen { get; }
        void IncrementRulesRun();
        void ActivateCommand();
        void TerminateCommand();
    }
}
