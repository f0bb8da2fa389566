// Stand-in for the CAD host's API: a document's parameters in memory (a name and a value each); an
// index is 1-based, a name is matched exactly.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ParametersObject : Parameters
    {
        private readonly List<ParameterObject> m_parameters = new List<ParameterObject>();

        public int Count => m_parameters.Count;

        public Parameter this[object Index] =>
            Index is string name
                ? m_parameters.FirstOrDefault(p => p.Name == name) ?? throw new ArgumentException("No parameter named " + name)
                : m_parameters[Convert.ToInt32(Index) - 1];

        public Parameter Add(string name, object value)
        {
            var parameter = new ParameterObject(name, value);
            m_parameters.Add(parameter);
            return parameter;
        }

        public IEnumerator GetEnumerator() => m_parameters.GetEnumerator();
    }
}
