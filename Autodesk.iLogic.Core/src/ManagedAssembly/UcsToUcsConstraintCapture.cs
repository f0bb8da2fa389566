namespace Autodesk.iLogic.Core.ManagedAssembly
{
    using Inventor;

    /// <summary>
    /// The rule code of a constraint between two user coordinate systems (Constraints.AddUcsToUcs with the two
    /// components and systems); other constraints are not its.
    /// </summary>
    public class UcsToUcsConstraintCapture
    {
        private readonly Document m_doc;

        public UcsToUcsConstraintCapture(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>The statement, or null when the constraint is not between two coordinate systems.</summary>
        internal string Capture(AssemblyConstraint constraint)
        {
            var one = Entity(constraint, "EntityOne") as UserCoordinateSystem;
            var two = Entity(constraint, "EntityTwo") as UserCoordinateSystem;
            if (one == null || two == null)
                return null;
            string q(string text) => global::iLogic.StringUtil.QuotedString(text);
            return $"{ManagedConstraints.ThisObjectName}.AddUcsToUcs({q(constraint.Name)}, {q(constraint.OccurrenceOne?.Name ?? "")}, {q(NameOf(one))}, {q(constraint.OccurrenceTwo?.Name ?? "")}, {q(NameOf(two))})" + System.Environment.NewLine;
        }

        private static string NameOf(object entity) => global::iLogic.CadObjectUtil.GetPropertyValue(entity, "Name") as string ?? "";

        private static object Entity(AssemblyConstraint constraint, string property)
        {
            try
            {
                return global::iLogic.CadObjectUtil.GetPropertyValue(constraint, property);
            }
            catch (System.MissingMemberException)
            {
                return null;
            }
        }
    }
}
