namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// A line break in a built-in prompter's message. The runs after it are indented by Indent
    /// levels until the next line break.
    /// </summary>
    public class NewLine
    {
        public int Indent { get; set; }
    }
}
