namespace Autodesk.iLogic.Core.ForRuleCode
{
    using Inventor;

    /// <summary>
    /// RuleArguments in rule code: the arguments that the rule was run with (RunRuleWithArguments, iLogicVb.RunRule).
    /// </summary>
    public class RuleArguments
    {
        internal RuleArguments(NameValueMap arguments)
        {
            Arguments = arguments;
        }

        public NameValueMap Arguments { get; }

        public bool Exists(string name)
        {
            for (int i = 1; Arguments != null && i <= Arguments.Count; i++)
                if (Arguments.get_Name(i) == name)
                    return true;
            return false;
        }

        /// <summary>The argument's value; a missing one is an error in the rule.</summary>
        public object this[string name] => Exists(name) ? Arguments.get_Value(name) : throw new System.ArgumentException("RuleArguments: no argument named \"" + name + "\".");
    }
}
