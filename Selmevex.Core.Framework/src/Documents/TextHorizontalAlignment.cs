namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// How an annotation's text lines sit in its box; Fit stretches them to the box width.
    /// </summary>
    public enum TextHorizontalAlignment
    {
        Left,
        Right,
        Fit,
        Center,
    }
}
