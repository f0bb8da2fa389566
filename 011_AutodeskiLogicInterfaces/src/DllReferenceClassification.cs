namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How iLogicSecurityOptions.ClassifyAddReference classes an assembly reference of a rule; no
    /// caller reads a member of it yet.
    /// </summary>
    public enum DllReferenceClassification
    {
    }
}
