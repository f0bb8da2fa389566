namespace Autodesk.iLogic.Core.InventorEvents
{
    /// <summary>
    /// What a rule transaction did to a rule; the k names are those that other callers use.
    /// </summary>
    public enum RuleCommand
    {
        Add,
        Delete,
        Save,
        Rename,
        kDelete = Delete,
        kRename = Rename,
    }
}
