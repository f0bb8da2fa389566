namespace Autodesk.iLogic.Core
{
    /// <summary>The core's handling of the application's document events as the add-in's input events reach it.</summary>
    public interface myApplicationEvents
    {
        /// <summary>Runs what waited for a silent open to end (the rules of the documents that it opened).</summary>
        void ProcessPendingOpens();
    }
}
