// Stand-in for the CAD host's API: the host's environments, each known by its internal name (made when first asked).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class EnvironmentsObject : Environments
    {
        private readonly Dictionary<string, EnvironmentObject> m_environments = new Dictionary<string, EnvironmentObject>();

        public Environment this[object Index]
        {
            get
            {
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
