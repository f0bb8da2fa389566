// Stand-in for the CAD host's API: the property sets of an occurrence: one set of its own (user-defined) properties.
namespace Inventor
{
    public partial class PropertySetsObject
    {
        internal static PropertySetsObject ForOccurrence()
        {
            var sets = new PropertySetsObject();
            sets.m_sets.Add(new PropertySetObject("Inventor User Defined Properties"));
            return sets;
        }
    }
}
