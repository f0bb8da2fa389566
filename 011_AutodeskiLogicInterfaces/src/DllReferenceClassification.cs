namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How iLogicSecurityOptions.ClassifyAddReference classes an assembly reference of a rule: the
    /// rule compiler's trust policy names it DllReferenceTrust (the same values, in the same order).
    /// </summary>
    public enum DllReferenceClassification
    {
        Refused,
        BuiltIn,
        AdminTrusted,
    }
}
