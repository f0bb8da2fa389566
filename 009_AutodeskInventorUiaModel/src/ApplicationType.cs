namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Application that owns the element of an action. Inventor is 0, the default that is not
    /// written; APP_INVENTOR is the other spelling the player uses for it.
    /// </summary>
    public enum ApplicationType
    {
        Inventor = 0,
        APP_INVENTOR = Inventor,
        Casepak = 1,
        TaskScheduler = 2,
        StyleLibraryEditor = 3,
        Protein = 4,
    }
}
