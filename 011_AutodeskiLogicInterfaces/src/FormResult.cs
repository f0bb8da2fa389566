namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How an iLogic form was closed: by one of its predefined buttons, by the window's close box, or
    /// not at all (a modeless form returns at once).
    /// </summary>
    public enum FormResult
    {
        None,
        OK,
        Cancel,
        Done,
        Close,
    }
}
