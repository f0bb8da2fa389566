namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The kinds of document whose events a global event trigger set serves.
    /// </summary>
    public enum EventTriggerScope
    {
        AllDocuments,
        PartDocuments,
        AssemblyDocuments,
        DrawingDocuments,
    }
}
