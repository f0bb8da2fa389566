// Stand-in for the CAD host's API: the objects selected in a document; removing one that is not selected throws.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class SelectSetObject : SelectSet
    {
        private readonly List<object> m_selected = new List<object>();

        public int Count => m_selected.Count;

        public void Clear() => m_selected.Clear();

        public void SelectMultiple(ObjectCollection Entities)
        {
            foreach (object entity in Entities)
            {
                if (!m_selected.Contains(entity))
                {
                    m_selected.Add(entity);
                }
            }
        }

        public void Remove(object Entity)
        {
            if (!m_selected.Remove(Entity))
            {
                throw new ArgumentException("The object is not selected.");
            }
        }

        public IEnumerator GetEnumerator() => m_selected.GetEnumerator();
    }
}
