namespace iLogic
{
    using Inventor;

    /// <summary>How a component's name in a path is matched with an occurrence.</summary>
    public interface IComponentNameMatcher
    {
        bool Matches(ComponentOccurrence occurrence, string name);
    }
}
