// Stand-in for the CAD host's API: an attribute set in memory; a name is used once in a set.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class AttributeSetObject : AttributeSet
    {
        private readonly AttributeSetsObject m_sets;
        private readonly List<AttributeObject> m_attributes = new List<AttributeObject>();

        internal AttributeSetObject(AttributeSetsObject sets, string name)
        {
            m_sets = sets;
            Name = name;
        }

        public string Name { get; }
        public int Count => m_attributes.Count;
        [System.Runtime.CompilerServices.IndexerName("ItemByIndex")]
        public Attribute this[object Index] => get_Item(Index);

        public Attribute get_Item(object Index) =>
            Index is string name
                ? m_attributes.FirstOrDefault(a => a.Name == name) ?? throw new ArgumentException("No attribute named " + name)
                : m_attributes[Convert.ToInt32(Index) - 1];

        public bool get_NameIsUsed(string AttributeName) => m_attributes.Any(a => a.Name == AttributeName);

        public Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value)
        {
            if (get_NameIsUsed(AttributeName))
            {
                throw new ArgumentException("The attribute " + AttributeName + " is already in " + Name);
            }
            var attribute = new AttributeObject(this, AttributeName, ValueType, Value);
            m_attributes.Add(attribute);
            m_sets.Changed?.Invoke();
            return attribute;
        }

        public void Delete() => m_sets.Remove(this);

        internal void Remove(AttributeObject attribute)
        {
            m_attributes.Remove(attribute);
            m_sets.Changed?.Invoke();
        }

        internal void OnChanged() => m_sets.Changed?.Invoke();

        public IEnumerator GetEnumerator() => m_attributes.ToList().GetEnumerator();
    }
}
