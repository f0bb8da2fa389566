namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How an iLogic form is shown.
    /// </summary>
    public enum FormMode
    {
        kModalDialog,
        kModelessDialog,
    }
}
