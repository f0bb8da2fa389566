namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.iLogic.Core.RuleProcessing;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The external rules that the events of every document run, kept in an XML file of their own
    /// (&lt;GlobalRulesOnEvents&gt;&lt;Event name="AfterDocumentSave"&gt;&lt;Rule&gt;path&lt;/Rule&gt;...). While the
    /// event triggers dialog edits them, a lock file beside it (the file's name with LockExtension) tells other
    /// sessions that the rules cannot be changed.
    /// </summary>
    public class GlobalRulesOnEventsManager
    {
        /// <summary>The extension of the lock file.</summary>
        public const string LockExtension = ".lock";

        private GlobalRulesOnEvents m_rules;
        private bool m_ownLock;

        /// <summary>The file (in the user's local application data unless set).</summary>
        public string FileName { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "iLogic", "GlobalRulesOnEvents.xml");

        private string LockFileName => FileName + LockExtension;

        /// <summary>Reads the file (once; an absent file is an empty list, a file that cannot be read is told and taken as empty).</summary>
        public GlobalRulesOnEvents EnsureGlobalRules()
        {
            if (m_rules != null)
                return m_rules;
            m_rules = new GlobalRulesOnEvents();
            if (!File.Exists(FileName))
                return m_rules;
            try
            {
                foreach (var element in XDocument.Load(FileName).Root.Elements("Event"))
                    if (Enum.TryParse((string)element.Attribute("name"), out TriggerEvent triggerEvent))
                        m_rules[triggerEvent] = element.Elements("Rule").Select(r => r.Value).ToList();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                GlobalRulesOnEventsErrorEvents.Instance.OnConfigurationFileError(ex, FileName);
            }
            return m_rules;
        }

        public System.Collections.Generic.IList<string> GetRules(TriggerEvent triggerEvent) => EnsureGlobalRules()[triggerEvent];

        public void SetRules(TriggerEvent triggerEvent, System.Collections.Generic.IEnumerable<string> rules)
        {
            EnsureGlobalRules()[triggerEvent] = rules.ToList();
            Save();
        }

        /// <summary>
        /// Whether any event rules are kept for the document type and event; the file keeps one list an event for
        /// every type of document.
        /// </summary>
        public bool ContainsAnyRules(InventorDocumentTypes documentType, InventorEventCode eventCode) =>
            documentType != InventorDocumentTypes.eUnknownDocumentType && GetRules((TriggerEvent)eventCode).Count > 0;

        /// <summary>The rules can be changed when the file's folder can be written and no other session holds the lock.</summary>
        public FilePermissionStatus CanModifyRulesMap()
        {
            string folder = Path.GetDirectoryName(FileName);
            bool lockedByOther = File.Exists(LockFileName) && !m_ownLock;
            bool writable = !lockedByOther && (!File.Exists(FileName) || !new FileInfo(FileName).IsReadOnly) && FolderIsWritable(folder);
            return new FilePermissionStatus(writable, lockedByOther);
        }

        /// <summary>Takes (writes the lock file) or gives back (deletes it) the lock on the rules.</summary>
        public void ApplyRulesMapLock(bool applyLock)
        {
            if (applyLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.WriteAllText(LockFileName, Environment.UserName + "@" + Environment.MachineName);
                m_ownLock = true;
            }
            else if (m_ownLock)
            {
                File.Delete(LockFileName);
                m_ownLock = false;
            }
        }

        /// <summary>Writes the rules to the file; a failure is told and the file stays as it was.</summary>
        internal void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                new XDocument(new XElement("GlobalRulesOnEvents", m_rules.Events.Where(e => m_rules[e].Count > 0)
                    .Select(e => new XElement("Event", new XAttribute("name", e), m_rules[e].Select(r => new XElement("Rule", r)))))).Save(FileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                GlobalRulesOnEventsErrorEvents.Instance.OnGlobalRulesOnEventsError(ex, FileName);
            }
        }

        private static bool FolderIsWritable(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                string probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
