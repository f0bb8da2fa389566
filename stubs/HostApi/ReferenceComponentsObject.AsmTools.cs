// Stand-in for the CAD host's API: the parts and assemblies that a part derives (each a reference of the part).
namespace Inventor
{
    public partial class ReferenceComponentsObject
    {
        internal ComponentDefinitionObject Owner;
        private DerivedComponentsObject m_derived;

        private DerivedComponentsObject Derived => m_derived ?? (m_derived = new DerivedComponentsObject((DocumentObject)Owner.FactoryDocument));
        public DerivedPartComponents DerivedPartComponents => Derived;
        public DerivedAssemblyComponents DerivedAssemblyComponents => Derived;
    }
}
