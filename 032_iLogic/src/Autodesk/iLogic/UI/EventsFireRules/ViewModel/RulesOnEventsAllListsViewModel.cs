using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.iLogic.Core.EventsFireRules;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilder;

namespace Autodesk.iLogic.UI.EventsFireRules.ViewModel
{
    /// <summary>
    /// What the event triggers dialog shows of the lists: each event with the rules that it runs in this document and
    /// in all documents (global, when the global list may be changed), the document's rules and the external rules to
    /// add. Changes go into the lists; the command saves them.
    /// </summary>
    public class RulesOnEventsAllListsViewModel
    {
        private readonly RulesOnEventsAllLists m_lists;
        private readonly RuleConnector m_ruleConnector;

        public RulesOnEventsAllListsViewModel(RulesOnEventsAllLists lists, RuleConnector ruleConnector)
        {
            m_lists = lists;
            m_ruleConnector = ruleConnector;
            foreach (TriggerEvent triggerEvent in lists.DocumentRules.Keys)
            {
                Events.Add(new TriggerEventViewModel(triggerEvent, lists));
            }
            DocumentRuleNames = new ObservableCollection<string>(new global::iLogic.RuleStorage.DocumentRuleList(lists.Document).Select(r => r.Name));
            ExternalRulePaths = new ObservableCollection<string>(ExternalPaths(lists.GetExternalRuleItems()));
        }

        public ObservableCollection<TriggerEventViewModel> Events { get; } = new ObservableCollection<TriggerEventViewModel>();
        public ObservableCollection<string> DocumentRuleNames { get; }
        public ObservableCollection<string> ExternalRulePaths { get; }
        public bool CanEditGlobalRules => m_lists.CanEditGlobalRules;

        /// <summary>The document's rule or the external rule opens in its editor.</summary>
        public void EditRule(string ruleName, bool isExternal)
        {
            if (isExternal)
            {
                m_ruleConnector.EditExternalRule(ruleName);
            }
            else
            {
                m_ruleConnector.EditRule(ruleName);
            }
        }

        private static IEnumerable<string> ExternalPaths(ExternalRuleItem item) =>
            item is ExternalRuleFolder folder ? folder.Children.SelectMany(ExternalPaths) : new[] { item.Name };
    }

    /// <summary>One event: its document's and its global rules.</summary>
    public class TriggerEventViewModel
    {
        private readonly RulesOnEventsAllLists m_lists;

        internal TriggerEventViewModel(TriggerEvent triggerEvent, RulesOnEventsAllLists lists)
        {
            TriggerEvent = triggerEvent;
            m_lists = lists;
        }

        public TriggerEvent TriggerEvent { get; }
        public string Name => TriggerEvent.ToString();
        public IList<TriggeredRule> DocumentRules => m_lists.DocumentRules[TriggerEvent];
        public IList<string> GlobalRules => m_lists.GlobalRules[TriggerEvent];

        public void AddDocumentRule(string ruleName, bool isExternal)
        {
            if (!DocumentRules.Any(r => r.RuleName == ruleName && r.IsExternal == isExternal))
            {
                DocumentRules.Add(new TriggeredRuleName(ruleName, isExternal));
            }
        }

        public void AddGlobalRule(string path)
        {
            if (m_lists.CanEditGlobalRules && !GlobalRules.Contains(path))
            {
                GlobalRules.Add(path);
            }
        }

        public void Remove(object rule)
        {
            if (rule is TriggeredRule triggered)
            {
                DocumentRules.Remove(triggered);
            }
            else if (rule is string path && m_lists.CanEditGlobalRules)
            {
                GlobalRules.Remove(path);
            }
        }
    }
}
