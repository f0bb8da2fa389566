namespace iLogic
{
    using Inventor;

    /// <summary>A document with its parameters, as a parameter list's editors evaluate values against them.</summary>
    public class DocWithParameters
    {
        public DocWithParameters(Document document)
        {
            Document = document;
            Parameters = document.Parameters;
        }

        public Document Document { get; }
        public Parameters Parameters { get; }
    }
}
