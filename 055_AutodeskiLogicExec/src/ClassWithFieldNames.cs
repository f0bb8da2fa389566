/*
 * Serializable record of one scanned class: its short and full name plus the matching valid-name
 * entries. FieldNames stays null until SetFieldNames is called.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Exec
{
    [Serializable]
    public class ClassWithFieldNames
    {
        public string ClassName { get; internal set; }
        public string ClassFullName { get; internal set; }
        public IList<NameWithReadOnlySetting> FieldNames { get { return m_fieldNames; } }
        private List<NameWithReadOnlySetting> m_fieldNames;
        internal void SetFieldNames( List<NameWithReadOnlySetting> value )
        {
            m_fieldNames = value;
        }
    }
}
