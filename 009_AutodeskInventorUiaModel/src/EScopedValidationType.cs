namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Kind of scoped validation that a Mark_Validation begins or ends.
    /// </summary>
    public enum EScopedValidationType
    {
    }
}
