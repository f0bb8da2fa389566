namespace iLogic
{
    /// <summary>A rule as another rule's text reaches it (its name and text), whatever keeps it.</summary>
    public abstract class RuleBase
    {
        public abstract string Name { get; set; }
        public abstract string RuleText { get; set; }
    }
}
