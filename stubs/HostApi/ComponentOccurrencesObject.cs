// Stand-in for the CAD host's API: the components of an assembly made here (none are placed through the API).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public partial class ComponentOccurrencesObject : ComponentOccurrences
    {
        private readonly List<ComponentOccurrence> m_occurrences = new List<ComponentOccurrence>();

        public IEnumerator GetEnumerator() => m_occurrences.GetEnumerator();
    }
}
