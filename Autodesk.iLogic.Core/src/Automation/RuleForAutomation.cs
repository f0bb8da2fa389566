/*
 * Wraps one RuleInDocument so that each property reads or writes the rule directly. Three option
 * flags go through Change, which reads RuleOptions, edits it and assigns it back. Several flags
 * are stored inverted. The same object also serves as the rule's ParametersInRule view.
 */
namespace Autodesk.iLogic.Core.Automation
{
    using System.Collections;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using global::iLogic.RuleStorage;

    /// <summary>
    /// A document's rule as the automation API hands it out (011's iLogicRule): reads and writes go to the rule in
    /// the document.
    /// </summary>
    public class RuleForAutomation : iLogicRule, ParametersInRule
    {
        public RuleForAutomation(RuleInDocument rule)
        {
            Rule = rule;
        }

        public RuleInDocument Rule { get; }

        public string Name { get => Rule.Name; set => Rule.Name = value; }
        public string Text { get => Rule.RuleText; set => Rule.RuleText = value; }
        /// <summary>
        /// Inverted: setting IsActive to true sets Suppressed to false.
        /// </summary>
        public bool IsActive { get => !Rule.Suppressed; set => Rule.Suppressed = !value; }
        public bool IsCodeblocks => Rule.IsCodeblocks;

        public bool FireDependentImmediately
        {
            get => Rule.RuleOptions.FireOthersImmediately;
            set => Change(o => o.FireOthersImmediately = value);
        }

        public bool AutomaticOnParamChange
        {
            get => !Rule.RuleOptions.DoNotFireOnParamChange;
            // Inverted: true here stores DoNotFireOnParamChange = false.
            set => Change(o => o.DoNotFireOnParamChange = !value);
        }

        public bool SilentOperation
        {
            get => !Rule.RuleOptions.NoisyOperation;
            set => Change(o => o.NoisyOperation = !value);
        }

        /// <summary>
        /// The explicitly implemented members below are reached only through this property or a
        /// cast.
        /// </summary>
        public ParametersInRule ParametersInRule => this;

        bool ParametersInRule.ParametersAreAvailable => Rule.GetParamNames().Count > 0;
        int ParametersInRule.Count => Rule.GetParamNames().Count;
        /// <summary>
        /// Each read calls GetParamNames again and returns a new list of name wrappers.
        /// </summary>
        IEnumerable ParametersInRule.Parameters => Rule.GetParamNames().Select(n => new ParameterNameInRule(n)).ToList();

        /// <summary>
        /// Assigning the edited options back routes every change through the rule's RuleOptions
        /// setter.
        /// </summary>
        private void Change(System.Action<RuleOptions> change)
        {
            var options = Rule.RuleOptions;
            change(options);
            Rule.RuleOptions = options;
        }

        private class ParameterNameInRule : ParameterInRule
        {
            internal ParameterNameInRule(string name) => Name = name;

            public string Name { get; }
            /// <summary>
            /// Every parameter is reported as writable.
            /// </summary>
            public bool IsReadOnly => false;
        }
    }
}
