// Stand-in for the CAD host's API: an attribute in memory, written into the document's XML with its set.
namespace Inventor
{
    public class AttributeObject : Attribute
    {
        private readonly AttributeSetObject m_set;
        private object m_value;

        internal AttributeObject(AttributeSetObject set, string name, ValueTypeEnum valueType, object value)
        {
            m_set = set;
            Name = name;
            ValueType = valueType;
            m_value = value;
        }

        public string Name { get; }
        public ValueTypeEnum ValueType { get; }
        public object Value
        {
            get => m_value;
            set
            {
                m_value = value;
                m_set.OnChanged();
            }
        }
        public void Delete() => m_set.Remove(this);
    }
}
