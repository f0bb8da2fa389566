// Stand-in for the CAD host's API: an assembly's constraints as records (named "Flush:<n>"; no solver moves anything),
// kept in the document's XML by the occurrence and work plane that each side names (no occurrence: the assembly's own).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class AssemblyConstraintsObject : AssemblyConstraints, AssemblyConstraintsEnumerator
    {
        private readonly ComponentDefinitionObject m_definition;
        private readonly List<FlushConstraintObject> m_constraints;

        internal AssemblyConstraintsObject(ComponentDefinitionObject definition, IEnumerable<FlushConstraintObject> constraints = null)
        {
            m_definition = definition;
            m_constraints = new List<FlushConstraintObject>(constraints ?? Enumerable.Empty<FlushConstraintObject>());
        }

        public int Count => m_constraints.Count;

        public AssemblyConstraint this[int Index] => m_constraints[Index - 1];

        /// <summary>
        /// Only work planes are taken here: each entity is cast to WorkPlane, so any other entity
        /// throws, and both bias points are ignored. The host's method also takes planar faces and
        /// uses the bias points to pick geometry.
        /// </summary>
        public FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne = null, object BiasPointTwo = null)
        {
            int n = 1;
            while (m_constraints.Exists(c => c.Name == "Flush:" + n))
            {
                n++;
            }
            // The offset must convert to a number here, so a string expression such as "1 in"
            // throws; the host also takes such an expression.
            var constraint = new FlushConstraintObject(this, "Flush:" + n, (WorkPlane)EntityOne, (WorkPlane)EntityTwo, System.Convert.ToDouble(Offset));
            m_constraints.Add(constraint);
            return constraint;
        }

        public IEnumerator GetEnumerator() => m_constraints.GetEnumerator();

        internal AssemblyConstraintsEnumerator Involving(ComponentOccurrence occurrence) =>
            new AssemblyConstraintsObject(m_definition, m_constraints.Where(c => c.OccurrenceOne == occurrence || c.OccurrenceTwo == occurrence));

        internal ComponentDefinitionObject Definition => m_definition;

        internal void Remove(FlushConstraintObject constraint) => m_constraints.Remove(constraint);

        internal void Remove(ComponentOccurrence occurrence) => m_constraints.RemoveAll(c => c.OccurrenceOne == occurrence || c.OccurrenceTwo == occurrence);

        internal IEnumerable<XElement> ToXml() => m_constraints.Select(c => new XElement("Constraint",
            new XAttribute("name", c.Name), new XAttribute("kind", "Flush"), new XAttribute("one", Side(c.EntityOne)), new XAttribute("two", Side(c.EntityTwo)),
            new XAttribute("offset", c.Offset), new XAttribute("suppressed", c.Suppressed)));

        internal void ReadFrom(IEnumerable<XElement> constraints)
        {
            m_constraints.AddRange(constraints.Select(c => new FlushConstraintObject(this, (string)c.Attribute("name"), Plane((string)c.Attribute("one")),
                Plane((string)c.Attribute("two")), (double)c.Attribute("offset")) { Suppressed = (bool)c.Attribute("suppressed") }));
        }

        private static string Side(WorkPlane plane) => (plane is WorkPlaneProxy proxy ? proxy.ContainingOccurrence.Name : "") + "|" + plane.Name;

        private WorkPlane Plane(string side)
        {
            string[] parts = side.Split('|');
            if (parts[0].Length == 0)
            {
                return m_definition.WorkPlanes[parts[1]];
            }
            ComponentOccurrence occurrence = m_definition.Occurrences.get_ItemByName(parts[0]);
            occurrence.CreateGeometryProxy(occurrence.Definition is PartComponentDefinition part ? part.WorkPlanes[parts[1]] : ((AssemblyComponentDefinition)occurrence.Definition).WorkPlanes[parts[1]], out object proxy);
            return (WorkPlane)proxy;
        }
    }
}
