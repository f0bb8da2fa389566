// Stand-in for the CAD host's API: the control definitions, found by one-based index or internal name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ControlDefinitionsObject : ControlDefinitions
    {
        internal readonly List<ControlDefinition> Definitions = new List<ControlDefinition>();

        public int Count => Definitions.Count;

        public ControlDefinition this[object Index] =>
            Index is int i ? Definitions[i - 1]
            : Definitions.FirstOrDefault(d => d.InternalName == (string)Index)
              ?? throw new ArgumentException("No control definition named " + Index);

        public IEnumerator GetEnumerator() => Definitions.GetEnumerator();
    }
}
