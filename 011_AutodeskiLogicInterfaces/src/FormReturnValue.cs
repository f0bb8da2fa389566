namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What showing an iLogic form gives back to the rule.
    /// </summary>
    public interface FormReturnValue
    {
        FormResult Result { get; }
    }
}
