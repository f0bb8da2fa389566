namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// How usable a PathIdentifier is for finding its element again; not written to a case.
    /// </summary>
    public enum IdentifierUsability
    {
    }
}
