/*
 * Holds the name/value pairs attached to one processor message, with keys compared ignoring case,
 * so "FileIndex" and "fileindex" name the same entry.
 */
using System.Collections.Generic;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Manages name/value pairs for a processor message.
    /// </summary>
    public class ProcessorContext
    {
        internal ProcessorContext()
        {
            m_context = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
        }

        public object this[string key]
        {
            get
            {
                // Reading a key that was never set throws KeyNotFoundException rather than
                // returning null.
                return m_context[key];
            }
            set
            {
                m_context[key] = value;
            }
        }

        public Dictionary<string, object>.KeyCollection Keys
        {
            get
            {
                return m_context.Keys;
            }
        }

        Dictionary<string, object> m_context;
    }
}
