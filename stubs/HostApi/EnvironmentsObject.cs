// Stand-in for the CAD host's API: the host's environments, each known by its internal name (made when first asked;
// the zero document, part, sheet metal, assembly, weldment and drawing environments are there from the start), or by
// one-based index.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class EnvironmentsObject : Environments
    {
        private readonly Dictionary<string, EnvironmentObject> m_environments = new Dictionary<string, EnvironmentObject>();

        public EnvironmentsObject()
        {
            foreach (string name in new[] { "ZeroDocEnvironment", "PMxPartEnvironment", "MBxSheetMetalEnvironment",
                "AMxAssemblyEnvironment", "AMxWeldmentEnvironment", "DLxDrawingEnvironment" })
            {
                m_environments[name] = new EnvironmentObject(name);
            }
        }

        public int Count => m_environments.Count;

        public Environment this[object Index]
        {
            get
            {
                if (Index is int i)
                {
                    return System.Linq.Enumerable.ElementAt(m_environments.Values, i - 1);
                }
                string name = (string)Index;
                if (!m_environments.TryGetValue(name, out EnvironmentObject environment))
                {
                    m_environments[name] = environment = new EnvironmentObject(name);
                }
                return environment;
            }
        }

        public IEnumerator GetEnumerator() => m_environments.Values.GetEnumerator();
    }
}
