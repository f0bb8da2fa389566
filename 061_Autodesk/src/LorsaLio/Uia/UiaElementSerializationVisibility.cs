namespace LorsaLio.Uia
{
    /// <summary>
    /// Whether an element is written when the UIA tree is serialized.
    /// </summary>
    public enum UiaElementSerializationVisibility
    {
        Hidden,
        Visible
    }
}
