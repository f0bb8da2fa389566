namespace LorsaLio.Uia
{
    /// <summary>
    /// Whether an element is written when the UIA tree is serialized.
    /// </summary>
    public enum UiaElementSerializationVisibility
    {
        Hidden,
        Visible,
        // The model browser's names: a class written with no properties, a property written through its getter.
        None = Hidden,
        Getter = Visible
    }
}
