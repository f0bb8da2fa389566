// Stand-in for the CAD host's API: the host's environments (zero document, part, sheet metal, assembly, weldment,
// drawing), by one-based index or internal name; an unknown name gives null.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class EnvironmentsObject : Environments
    {
        private readonly List<EnvironmentObject> m_environments = new[] { "ZeroDocEnvironment", "PMxPartEnvironment", "MBxSheetMetalEnvironment",
            "AMxAssemblyEnvironment", "AMxWeldmentEnvironment", "DLxDrawingEnvironment" }.Select(name => new EnvironmentObject(name)).ToList();

        public int Count => m_environments.Count;

        public Environment this[object Index] => Index is int i ? m_environments[i - 1] : m_environments.FirstOrDefault(e => e.InternalName == (string)Index);

        public IEnumerator GetEnumerator() => m_environments.GetEnumerator();
    }
}
