namespace Autodesk.iLogic.Core
{
    using System.Collections.Generic;
    using Inventor;

    /// <summary>
    /// The parameters of each document by name, as rules' texts are searched for them; read again when the
    /// document's parameter count changed or the cache was cleared.
    /// </summary>
    public class RuleParamsCache
    {
        private readonly Dictionary<Document, KeyValuePair<int, Dictionary<string, Parameter>>> m_cache = new Dictionary<Document, KeyValuePair<int, Dictionary<string, Parameter>>>();

        public Dictionary<string, Parameter> Get(Document doc)
        {
            int count = doc.Parameters.Count;
            if (m_cache.TryGetValue(doc, out var entry) && entry.Key == count)
                return entry.Value;
            var byName = new Dictionary<string, Parameter>();
            foreach (Parameter p in doc.Parameters)
                byName[p.Name] = p;
            m_cache[doc] = new KeyValuePair<int, Dictionary<string, Parameter>>(count, byName);
            return byName;
        }

        public void Remove(Document doc) => m_cache.Remove(doc);

        public void Clear() => m_cache.Clear();
    }
}
