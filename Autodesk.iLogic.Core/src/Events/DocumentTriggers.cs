/*
 * Reads and writes a document's event-rule lists in one attribute set, with one byte-array
 * attribute per event named after the event's enum name. Reading decodes the stored names and
 * turns the external prefix into a flag. Writing adds the prefix back, serializes the names and
 * creates the set only then. The indexer's getter passes Save, along with the event, to the
 * TriggerRuleList it returns.
 */
namespace Autodesk.iLogic.Core.EventsFireRules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// The rules that a document's events run, kept in its attribute set "iLogicEventsRules": one byte-array
    /// attribute an event, the rules' names in order (an external rule as "file:" and its name).
    /// </summary>
    public class DocumentTriggers : RulesOnAllTriggers
    {
        private const string SetName = "iLogicEventsRules";
        private const string ExternalPrefix = "file:";
        private readonly Document m_doc;

        public DocumentTriggers(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// Reads pass false so that a document with no event rules does not gain an empty set; only
        /// Save passes true.
        /// </summary>
        private AttributeSet Set(bool create) =>
            m_doc.AttributeSets.get_NameIsUsed(SetName) ? m_doc.AttributeSets.get_Item(SetName) : create ? m_doc.AttributeSets.Add(SetName) : null;

        public RulesOnOneTrigger this[TriggerEvent triggerEvent]
        {
            get
            {
                var set = Set(false);
                string name = triggerEvent.ToString();
                // A missing set or attribute gives an empty list, so the event reads as having no
                // rules. Example: the stored "file:Check" becomes the rule name "Check" marked
                // external, while "Check" stays internal; the prefix test is ordinal and
                // case-sensitive.
                var names = set != null && set.get_NameIsUsed(name) ? NoNameBinarySerializerUtil.ByteArrayToStringList((byte[])set.get_Item(name).Value) : new List<string>();
                return new TriggerRuleList(Save, triggerEvent, names.Select(n => (TriggeredRule)new TriggeredRuleName(n.StartsWith(ExternalPrefix, StringComparison.Ordinal) ? n.Substring(ExternalPrefix.Length) : n, n.StartsWith(ExternalPrefix, StringComparison.Ordinal))));
            }
            // The assigned list is copied by index, so its rules are written in the list's order.
            set => Save(triggerEvent, Enumerable.Range(0, value.Count).Select(i => value[i]));
        }

        internal void Save(TriggerEvent triggerEvent, IEnumerable<TriggeredRule> rules)
        {
            // Example: an external rule Check is stored as "file:Check" and an internal rule Check
            // as "Check".
            var names = rules.Select(r => (r.IsExternal ? ExternalPrefix : string.Empty) + r.RuleName).ToList();
            var set = Set(true);
            string name = triggerEvent.ToString();
            byte[] bytes = NoNameBinarySerializerUtil.StringListToByteArray(names);
            // An existing attribute is overwritten in place; otherwise a new byte-array attribute
            // is added under the event's name.
            if (set.get_NameIsUsed(name))
                set.get_Item(name).Value = bytes;
            else
                set.Add(name, ValueTypeEnum.kByteArrayType, bytes);
        }

        public bool HasRulesForTrigger(TriggerEvent triggerEvent) => this[triggerEvent].Count > 0;

        /// <summary>
        /// Reads each event's attribute in turn and stops at the first event that has rules.
        /// </summary>
        public bool HasAnyRules => Enum.GetValues(typeof(TriggerEvent)).Cast<TriggerEvent>().Any(HasRulesForTrigger);

        public bool RemoveRulesForTrigger(TriggerEvent triggerEvent)
        {
            var set = Set(false);
            // Returns false when there is nothing to delete; after a delete, later reads of the
            // event give an empty list.
            if (set == null || !set.get_NameIsUsed(triggerEvent.ToString()))
                return false;
            set.get_Item(triggerEvent.ToString()).Delete();
            return true;
        }
    }
}
