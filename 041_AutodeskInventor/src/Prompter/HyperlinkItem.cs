namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// A link in a built-in prompter's message: Text is shown, Link is the address. Both may hold
    /// the placeholders {0} to {2}.
    /// </summary>
    public class HyperlinkItem : TextItem
    {
        public string Link { get; set; }
    }
}
