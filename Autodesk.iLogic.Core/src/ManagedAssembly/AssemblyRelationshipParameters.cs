using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    /// <summary>
    /// The parameters that drive one assembly relationship: the offset of a mate, flush or tangent
    /// constraint, the distance of an insert, the angle of an angle constraint, and the angular and
    /// linear positions of a joint. A relationship without one yields an empty list.
    /// </summary>
    public class AssemblyRelationshipParameters
    {
        private readonly List<Parameter> m_parameters = new List<Parameter>();

        public AssemblyRelationshipParameters(MateConstraint constraint) => Add(constraint.Offset);

        public AssemblyRelationshipParameters(FlushConstraint constraint) => Add(constraint.Offset);

        public AssemblyRelationshipParameters(TangentConstraint constraint) => Add(constraint.Offset);

        public AssemblyRelationshipParameters(InsertConstraint constraint) => Add(constraint.Distance);

        public AssemblyRelationshipParameters(AngleConstraint constraint) => Add(constraint.Angle);

        public AssemblyRelationshipParameters(AssemblyJoint joint)
        {
            AssemblyJointDefinition definition = joint.Definition;
            if (definition != null)
            {
                Add(definition.AngularPosition);
                Add(definition.LinearPosition);
            }
        }

        /// <summary>A new list each call, in the order above.</summary>
        public List<Parameter> GetParameters() => new List<Parameter>(m_parameters);

        private void Add(Parameter parameter)
        {
            if (parameter != null)
                m_parameters.Add(parameter);
        }
    }
}
