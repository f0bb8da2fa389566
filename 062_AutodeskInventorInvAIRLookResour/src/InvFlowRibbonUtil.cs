namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvFlowRibbonUtil
    {
        /// <summary>The host's command handler, the one that GlobalCommandHandler.Initialize was given.</summary>
        public static InvInternalCmdHandler MessageDispatcher { get; internal set; }

        /// <summary>A command that ran is no longer new: it is registered as launched, which ends its highlight.</summary>
        public static void HighlightNewRibbonAutoHide(string cmdInternalName)
        {
            HighlightNewCmdStates.Instance.Register(cmdInternalName, true);
        }
    }
}
