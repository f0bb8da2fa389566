namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// A run of text in a built-in prompter's message. The text may hold the placeholders {0} to
    /// {2}, filled from the arguments of the ask.
    /// </summary>
    public class TextItem
    {
        public string Text { get; set; }
    }
}
