namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Decides the TriggerSource of an action from outside the model; returns true when it has set it.
    /// </summary>
    public interface IActionTriggerDeterminator
    {
        bool DetermineTrigger(UserActionBase action);
    }
}
