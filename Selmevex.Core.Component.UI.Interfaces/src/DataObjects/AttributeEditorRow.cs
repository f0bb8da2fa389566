using System.Collections.Generic;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A field of the attributes of the selected objects: its caption, the editor it takes, its value (modified
    /// while it differs from the value it was shown with), the choices of a combo editor, and whether it is to be
    /// deleted.
    /// </summary>
    public class AttributeEditorRow : ObservableObject
    {
        private object m_value;
        private bool m_isModified;
        private bool m_isDeleted;

        public AttributeEditorRow(string fieldName, string fieldCaption, SelmevexSpecialEditorType editorType, object value)
        {
            FieldName = fieldName;
            FieldCaption = fieldCaption;
            EditorType = editorType;
            m_value = value;
            OriginalValue = value;
        }

        public string FieldName { get; }
        public string FieldCaption { get; }
        public SelmevexSpecialEditorType EditorType { get; }
        public object OriginalValue { get; internal set; }
        public IList<object> Options { get; } = new List<object>();

        public object Value
        {
            get { return m_value; }
            set
            {
                if (Set(ref m_value, value))
                    IsModified = !Equals(value, OriginalValue);
            }
        }

        public bool IsModified
        {
            get { return m_isModified; }
            internal set { Set(ref m_isModified, value); }
        }

        public bool IsDeleted
        {
            get { return m_isDeleted; }
            set { Set(ref m_isDeleted, value); }
        }
    }
}
