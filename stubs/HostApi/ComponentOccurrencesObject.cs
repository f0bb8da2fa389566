// Stand-in for the CAD host's API: the components placed in an assembly made here.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ComponentOccurrencesObject : ComponentOccurrences
    {
        private readonly List<ComponentOccurrence> m_occurrences = new List<ComponentOccurrence>();

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        internal DocumentObject Owner { get; set; }
    }
}
