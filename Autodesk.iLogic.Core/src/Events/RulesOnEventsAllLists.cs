namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// What the event triggers dialog edits: for each event, the document's rules (its own and external ones) and
    /// the global list of external rules; the external rules to choose from; whether the global list may be
    /// changed. Nothing is written until SaveChanges.
    /// </summary>
    public class RulesOnEventsAllLists
    {
        private readonly Func<ExternalRuleItem> m_getExternalRules;

        public RulesOnEventsAllLists(Document doc, InventorServerObject server, GlobalRulesOnEvents globalRules, FilePermissionStatus permission,
            Func<ExternalRuleItem> getExternalRules)
        {
            Document = doc;
            Server = server;
            Permission = permission;
            m_getExternalRules = getExternalRules;
            var triggers = new DocumentTriggers(doc);
            foreach (TriggerEvent triggerEvent in Enum.GetValues(typeof(TriggerEvent)))
            {
                DocumentRules[triggerEvent] = ((System.Collections.IEnumerable)triggers[triggerEvent]).Cast<TriggeredRule>().ToList();
                GlobalRules[triggerEvent] = new List<string>(globalRules[triggerEvent]);
            }
        }

        public Document Document { get; }
        public InventorServerObject Server { get; }
        public FilePermissionStatus Permission { get; }

        /// <summary>The document's rules of each event, in order.</summary>
        public Dictionary<TriggerEvent, List<TriggeredRule>> DocumentRules { get; } = new Dictionary<TriggerEvent, List<TriggeredRule>>();

        /// <summary>The paths of the external rules that each event runs in every document.</summary>
        public Dictionary<TriggerEvent, List<string>> GlobalRules { get; } = new Dictionary<TriggerEvent, List<string>>();

        public bool CanEditGlobalRules => Permission?.HaveWritePermission ?? false;

        /// <summary>The external rules' tree to choose from (read when asked).</summary>
        public ExternalRuleItem GetExternalRuleItems() => m_getExternalRules?.Invoke() ?? new ExternalRuleFolder();

        /// <summary>Writes the document's lists and, when they may be changed, the global lists.</summary>
        public void SaveChanges(GlobalRulesOnEventsManager manager)
        {
            var triggers = new DocumentTriggers(Document);
            foreach (var entry in DocumentRules)
            {
                if (entry.Value.Count > 0)
                    triggers.Save(entry.Key, entry.Value);
                else
                    triggers.RemoveRulesForTrigger(entry.Key);
            }
            if (!CanEditGlobalRules)
                return;
            var global = manager.EnsureGlobalRules();
            foreach (var entry in GlobalRules)
                global[entry.Key] = new List<string>(entry.Value);
            manager.Save();
        }
    }
}
