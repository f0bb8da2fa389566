namespace Autodesk.iLogic.Core.Security
{
    /// <summary>An external rule that an approval is about: its file.</summary>
    public class ExternalRuleReference : RuleReference
    {
        public ExternalRuleReference(string name, string filePath) : base(name)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
