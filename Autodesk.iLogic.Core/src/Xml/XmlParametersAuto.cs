namespace iLogic.XML
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// A document's parameters in an XML file of the core's own: &lt;Parameters&gt; with a &lt;Parameter name
    /// units type value key/&gt; each (value in the parameter's units). Loading sets the values of the parameters
    /// of those names and adds the user parameters that the document lacks.
    /// </summary>
    public static class XmlParametersAuto
    {
        /// <summary>Writes the parameters that the option names; the count, or -1 when none was written.</summary>
        public static int XmlSave(Document doc, string fileName, XmlSaveOption saveOption)
        {
            var parameters = doc.Parameters.Cast<Parameter>()
                .Where(p => saveOption == XmlSaveOption.All || (saveOption == XmlSaveOption.KeysOnly && p.IsKey))
                .ToList();
            if (parameters.Count == 0)
                return -1;
            new XDocument(new XElement("Parameters", parameters.Select(p => new XElement("Parameter",
                new XAttribute("name", p.Name),
                new XAttribute("units", p.Units ?? string.Empty),
                new XAttribute("type", ParamUtil.GetDataType(p)),
                new XAttribute("value", Convert.ToString(ParamUtil.ValueInOwnUnits(p, doc), CultureInfo.InvariantCulture)),
                new XAttribute("key", p.IsKey))))).Save(fileName);
            return parameters.Count;
        }

        /// <summary>Loads the values; a parameter that can't be set or made goes into errs with the reason.</summary>
        public static void XmlLoad(Document doc, string fileName, ref List<string> errs)
        {
            errs = errs ?? new List<string>();
            foreach (var element in XDocument.Load(fileName).Root.Elements("Parameter"))
            {
                string name = (string)element.Attribute("name");
                string text = (string)element.Attribute("value");
                try
                {
                    var type = (ParameterDataType)Enum.Parse(typeof(ParameterDataType), (string)element.Attribute("type"));
                    object value = type == ParameterDataType.kTextDataType ? text
                        : type == ParameterDataType.kBooleanDataType ? bool.Parse(text)
                        : double.Parse(text, CultureInfo.InvariantCulture);
                    Parameter parameter = ParamUtil.FindParameter(doc, name);
                    if (parameter == null)
                    {
                        string units = (string)element.Attribute("units");
                        parameter = doc.Parameters.UserParameters.AddByValue(name, type == ParameterDataType.kNumberDataType ? 0.0 : value, units);
                    }
                    else if (!ParamUtil.ValueIsModifiable(parameter))
                    {
                        errs.Add(name + ": the parameter is read-only");
                        continue;
                    }
                    object newValue = ParamUtil.ValueFromOwnUnits(parameter, doc, value);
                    if (!Equals(parameter.Value, newValue))
                        parameter.Value = newValue;
                    parameter.IsKey = (bool?)element.Attribute("key") ?? parameter.IsKey;
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException)
                {
                    errs.Add(name + ": " + ex.Message);
                }
            }
        }
    }
}
