// Stand-in for the CAD host's API: a flush constraint's offset as a model parameter (named after the constraint, in
// centimetres), the assembly that holds it; no constraint here comes from an iMate.
namespace Inventor
{
    public partial class FlushConstraintObject
    {
        Parameter FlushConstraint.Offset =>
            new ParameterObject(Name + ":Offset", Offset) { Units = "cm", ParameterType = ParameterTypeEnum.kModelParameter };

        public object Parent => m_owner.Definition;
        public bool ResultOfiMate => false;
        public iMateResult iMateResult => null;
    }
}
