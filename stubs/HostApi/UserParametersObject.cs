// Stand-in for the CAD host's API: the user parameters among a document's parameters.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Linq;

    public class UserParametersObject : UserParameters
    {
        private readonly ParametersObject m_parameters;

        internal UserParametersObject(ParametersObject parameters)
        {
            m_parameters = parameters;
        }

        private ParameterObject[] Items => m_parameters.Cast<ParameterObject>().Where(p => p.ParameterType == ParameterTypeEnum.kUserParameter).ToArray();

        public int Count => Items.Length;

        public UserParameter this[object Index] =>
            Index is string name
                ? Items.FirstOrDefault(p => p.Name == name) ?? throw new ArgumentException("No user parameter named " + name)
                : Items[Convert.ToInt32(Index) - 1];

        public UserParameter AddByValue(string Name, object Value, object UnitsSpecifier) =>
            (UserParameter)m_parameters.Add(Name, Value, Convert.ToString(UnitsSpecifier), ParameterTypeEnum.kUserParameter);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
