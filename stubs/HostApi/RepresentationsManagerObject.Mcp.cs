// Stand-in for the CAD host's API: the design-view representations of a part or assembly (first "Default").
namespace Inventor
{
    public partial class RepresentationsManagerObject
    {
        private DesignViewRepresentationsObject m_designViews;

        private DesignViewRepresentationsObject DesignViews => m_designViews ?? (m_designViews = new DesignViewRepresentationsObject(this));
        public DesignViewRepresentations DesignViewRepresentations => DesignViews;
        public DesignViewRepresentation ActiveDesignViewRepresentation => DesignViews.Active;
    }
}
