// Stand-in for the CAD host's API: the objects selected in a document, in the order picked.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public partial class SelectSetObject : SelectSet
    {
        private readonly List<object> m_selected = new List<object>();

        public int Count => m_selected.Count;

        public object this[int Index] => m_selected[Index - 1];

        public void Clear() => m_selected.Clear();

        public void Select(object Entity)
        {
            if (!m_selected.Contains(Entity))
            {
                m_selected.Add(Entity);
            }
        }

        public IEnumerator GetEnumerator() => m_selected.GetEnumerator();
    }
}
