// Stand-in for the CAD host's API: a list of component occurrences (an occurrence's path from the top assembly).
namespace Inventor
{
    using System.Collections;

    public class ComponentOccurrencesEnumeratorObject : ComponentOccurrencesEnumerator
    {
        private readonly ComponentOccurrence[] m_occurrences;

        public ComponentOccurrencesEnumeratorObject(params ComponentOccurrence[] occurrences)
        {
            m_occurrences = occurrences;
        }

        public int Count => m_occurrences.Length;

        public ComponentOccurrence this[int Index] => m_occurrences[Index - 1];

        public IEnumerator GetEnumerator() => m_occurrences.GetEnumerator();
    }
}
