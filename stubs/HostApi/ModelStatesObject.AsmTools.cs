// Stand-in for the CAD host's API: a new model state by name, a substitute state (its part file kept beside it), and
// the states in the document's XML once there are more than the primary (which is there from the start).
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public partial class ModelStatesObject
    {
        private readonly Dictionary<ModelState, string> m_substituteFiles = new Dictionary<ModelState, string>();

        ModelState ModelStates.Add(string Name) => Add(Name);

        public ModelState AddSubstitute(string SubstituteFileName, string Name)
        {
            ModelState state = Add(Name, ModelStateTypeEnum.kSubstituteModelStateType);
            m_substituteFiles[state] = System.IO.Path.GetFullPath(SubstituteFileName);
            return state;
        }

        internal IEnumerable<XElement> ToXml() => m_states.Skip(m_states.Count > 1 ? 0 : 1).Select(s => new XElement("ModelState", new XAttribute("name", s.Name),
            new XAttribute("type", s.ModelStateType), new XAttribute("active", s == ActiveModelState),
            m_substituteFiles.TryGetValue(s, out string file) ? new XAttribute("substitute", file) : null));

        internal void ReadFrom(IEnumerable<XElement> states)
        {
            foreach (XElement element in states)
            {
                var type = (ModelStateTypeEnum)Enum.Parse(typeof(ModelStateTypeEnum), (string)element.Attribute("type"));
                ModelState state = type == ModelStateTypeEnum.kPrimaryModelStateType ? m_states[0] : Add((string)element.Attribute("name"), type);
                if ((string)element.Attribute("substitute") != null)
                {
                    m_substituteFiles[state] = (string)element.Attribute("substitute");
                }
                if ((bool)element.Attribute("active"))
                {
                    ActiveModelState = state;
                }
            }
        }
    }
}
