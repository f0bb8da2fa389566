namespace Autodesk.UiaSupport
{
    /// <summary>
    /// What a selection event tells the recorder about the item.
    /// </summary>
    public enum UIASelectionMode
    {
        ElementSelected
    }
}
