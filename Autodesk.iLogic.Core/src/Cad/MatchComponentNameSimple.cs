namespace iLogic
{
    using Inventor;

    /// <summary>A component name in a path is the occurrence's name as it stands.</summary>
    public class MatchComponentNameSimple : IComponentNameMatcher
    {
        public bool Matches(ComponentOccurrence occurrence, string name) => occurrence.Name == name;
    }
}
