namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// This class is uesd for INVENTOR and companies'module interact operation.
    /// </summary>
    public static class UiaInterface
    {
        public static IActionTriggerDeterminator ActionTriggerDeterminator { get; set; }
        /// <summary>
        /// Returns false when no determinator has been set.
        /// </summary>
        public static bool DetermineTrigger(UserActionBase action)
        {
            if (ActionTriggerDeterminator == null) return false;
            return ActionTriggerDeterminator.DetermineTrigger(action);
        }
    }
}
