// Stand-in for the CAD host's API: taking a positional representation out of the list.
namespace Inventor
{
    public partial class PositionalRepresentationsObject
    {
        internal bool Remove(PositionalRepresentationObject representation) => m_representations.Remove(representation);
    }
}
