namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// A display name as the Name(index) members hand it out; callers read Text.
    /// </summary>
    public class StyleName
    {
        public StyleName(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
