namespace InventorApprentice {
    /// <summary>
    /// The object type that the embedded interfaces report; the tool reads none of its values.
    /// </summary>
    public enum ObjectTypeEnum {
    }
}
