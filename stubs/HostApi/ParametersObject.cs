// Stand-in for the CAD host's API: a document's parameters (a name, a value and units each), saved in its XML; an
// index is 1-based, a name is matched exactly; a new value is reported to the document (the modelling event).
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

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
            var parameter = new ParameterObject(name, value) { Owner = this };
            m_parameters.Add(parameter);
            return parameter;
        }

        /// <summary>A parameter of the given units and kind; a second one of a name is refused.</summary>
        public Parameter Add(string name, object value, string units, ParameterTypeEnum type)
        {
            if (m_parameters.Any(p => p.Name == name))
            {
                throw new ArgumentException("A parameter named " + name + " exists already");
            }
            var parameter = (ParameterObject)Add(name, value);
            parameter.Units = units;
            parameter.ParameterType = type;
            return parameter;
        }

        public UserParameters UserParameters => new UserParametersObject(this);
        public ModelParameters ModelParameters => new ParameterKindView(m_parameters.Where(p => p.ParameterType == ParameterTypeEnum.kModelParameter).ToList<Parameter>());
        public ReferenceParameters ReferenceParameters => new ParameterKindView(m_parameters.Where(p => p.ParameterType == ParameterTypeEnum.kReferenceParameter).ToList<Parameter>());
        // The stand-in keeps no finish parameters and no spreadsheet or derived parameter tables.
        public FinishParameters FinishParameters => EmptyCollection.Instance;
        public ParameterTables ParameterTables => EmptyCollection.Instance;
        public DerivedParameterTables DerivedParameterTables => EmptyCollection.Instance;

        /// <summary>Told of each new value (the document raises the modelling event).</summary>
        internal Action<Parameter> Changed { get; set; }

        /// <summary>The document whose parameters these are.</summary>
        internal Document Document { get; set; }

        internal void OnChanged(Parameter parameter) => Changed?.Invoke(parameter);

        internal IEnumerable<XElement> ToXml() =>
            m_parameters.Select(p => new XElement("Parameter", new XAttribute("name", p.Name), new XAttribute("units", p.Units),
                new XAttribute("type", p.ParameterType), new XAttribute("kind", p.Value is string ? "text" : p.Value is bool ? "bool" : "number"),
                Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        internal void ReadFrom(IEnumerable<XElement> parameters)
        {
            foreach (XElement element in parameters)
            {
                string text = element.Value;
                string kind = (string)element.Attribute("kind");
                object value = kind == "text" ? text : kind == "bool" ? bool.Parse(text) : double.Parse(text, CultureInfo.InvariantCulture);
                Add((string)element.Attribute("name"), value, (string)element.Attribute("units"),
                    (ParameterTypeEnum)Enum.Parse(typeof(ParameterTypeEnum), (string)element.Attribute("type")));
            }
        }

        public IEnumerator GetEnumerator() => m_parameters.GetEnumerator();

    }
}
