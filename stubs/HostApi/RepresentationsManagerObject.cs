// Stand-in for the CAD host's API: the representations of a part or assembly: design views (first "Default")
// and positional representations (first "Master"), each a list of names with an active one.
namespace Inventor
{
    public class RepresentationsManagerObject : RepresentationsManager
    {
        private readonly RepresentationListObject m_positional;
        private readonly RepresentationListObject m_designViews;

        internal RepresentationsManagerObject()
        {
            m_positional = new RepresentationListObject(this, "Master");
            m_designViews = new RepresentationListObject(this, "Default");
        }

        public PositionalRepresentation ActivePositionalRepresentation => m_positional.Active;
        public PositionalRepresentations PositionalRepresentations => m_positional;
        public DesignViewRepresentation ActiveDesignViewRepresentation => m_designViews.Active;
        public DesignViewRepresentations DesignViewRepresentations => m_designViews;
    }
}
