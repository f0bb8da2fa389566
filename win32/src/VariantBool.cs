namespace win32
{
    /// <summary>
    /// The values of a COM VARIANT_BOOL.
    /// </summary>
    public enum VariantBool
    {
        VARIANT_TRUE = -1,
        VARIANT_FALSE = 0
    }
}
