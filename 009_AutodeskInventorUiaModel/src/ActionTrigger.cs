namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Who caused an action. Undetermined is 0, the "not yet computed" value that
    /// UserActionBase.TriggerSource resolves on first read.
    /// </summary>
    public enum ActionTrigger
    {
        Undetermined = 0,
        User = 1,
        Program = 2,
        Comment = 3,
    }
}
