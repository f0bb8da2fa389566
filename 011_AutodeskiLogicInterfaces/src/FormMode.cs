namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How an iLogic form is shown.
    /// </summary>
    public enum FormMode
    {
        kModalDialog,
        kModelessDialog,
        /// <summary>As the form's specification says (modal or not): a rule that names no mode.</summary>
        kDefault,
    }
}
