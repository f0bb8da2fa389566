// Stand-in for the CAD host's API: the parameters of one kind (model or reference) of a document, as they stand when asked.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public sealed class ParameterKindView : ModelParameters, ReferenceParameters
    {
        private readonly List<Parameter> m_parameters;

        internal ParameterKindView(List<Parameter> parameters)
        {
            m_parameters = parameters;
        }

        public int Count => m_parameters.Count;

        public IEnumerator GetEnumerator() => m_parameters.GetEnumerator();
    }
}
