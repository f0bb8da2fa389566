namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The external rules that the events of every document run, kept in an XML file of their own
    /// (&lt;GlobalRulesOnEvents&gt;&lt;Event name="AfterDocumentSave"&gt;&lt;Rule&gt;path&lt;/Rule&gt;...).
    /// </summary>
    public class GlobalRulesOnEventsManager
    {
        private Dictionary<TriggerEvent, List<string>> m_rules;

        /// <summary>The file (in the user's local application data unless set).</summary>
        public string FileName { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "iLogic", "GlobalRulesOnEvents.xml");

        /// <summary>Reads the file (once; an absent file is an empty list).</summary>
        public void EnsureGlobalRules()
        {
            if (m_rules != null)
                return;
            m_rules = new Dictionary<TriggerEvent, List<string>>();
            if (!File.Exists(FileName))
                return;
            foreach (var element in XDocument.Load(FileName).Root.Elements("Event"))
                if (Enum.TryParse((string)element.Attribute("name"), out TriggerEvent triggerEvent))
                    m_rules[triggerEvent] = element.Elements("Rule").Select(r => r.Value).ToList();
        }

        public IList<string> GetRules(TriggerEvent triggerEvent)
        {
            EnsureGlobalRules();
            return m_rules.TryGetValue(triggerEvent, out var rules) ? rules : new List<string>();
        }

        public void SetRules(TriggerEvent triggerEvent, IEnumerable<string> rules)
        {
            EnsureGlobalRules();
            m_rules[triggerEvent] = rules.ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            new XDocument(new XElement("GlobalRulesOnEvents", m_rules.Where(e => e.Value.Count > 0)
                .Select(e => new XElement("Event", new XAttribute("name", e.Key), e.Value.Select(r => new XElement("Rule", r)))))).Save(FileName);
        }
    }
}
