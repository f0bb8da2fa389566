namespace Autodesk.iLogic.Core.Security
{
    /// <summary>The rule that an approval is about, by name (a document's rule).</summary>
    public class RuleReference
    {
        public RuleReference(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
