namespace iLogic
{
    using System.Collections.Generic;

    /// <summary>The objects that rule code reaches by name (the rule class gives each one).</summary>
    public static class RuleObjectsList
    {
        /// <summary>The objects that the rule class reads from its host, each a read-only property.</summary>
        internal static readonly string[] HostObjects = { "ThisDoc", "iLogicVb", "RuleArguments", "SharedVariable", "ThisApplication", "iLogicForm" };

        public static IList<string> GetRuleObjectNames()
        {
            var names = new List<string> { "Parameter" };
            names.AddRange(HostObjects);
            return names;
        }
    }
}
