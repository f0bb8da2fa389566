namespace Autodesk.iLogic.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// The exceptions that rules threw (the rule's name, its document, the message), kept until cleared.
    /// </summary>
    public class RuleExceptionsLog : ExceptionsLog
    {
        private readonly List<string> m_entries = new List<string>();

        public int Count => m_entries.Count;
        public IEnumerable Exceptions => m_entries;
        public void Clear() => m_entries.Clear();

        internal void Add(Document doc, ILmiRule rule, Exception ex) =>
            m_entries.Add(rule.Name + " (" + doc?.DisplayName + "): " + ex.Message);
    }
}
