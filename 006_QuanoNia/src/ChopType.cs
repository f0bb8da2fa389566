namespace QuanoNia
{
    /// <summary>
    /// Which coordinate a chop line's crossings are taken in (X or Y) and their order: Chop reads
    /// them high to low, Open low to high.
    /// </summary>
    internal enum ChopType
    {
        ChopX,
        ChopY,
        OpenX,
        OpenY,
    }
}
