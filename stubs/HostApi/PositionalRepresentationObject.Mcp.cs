// Stand-in for the CAD host's API: a positional representation's manager, and deleting one (not the master or the
// active one).
namespace Inventor
{
    public partial class PositionalRepresentationObject
    {
        public object Parent => m_manager;

        public void Delete()
        {
            if (Master || m_manager.ActivePositionalRepresentation == this)
            {
                throw new System.InvalidOperationException(Name + " cannot be deleted: it is the master or the active representation.");
            }
            ((PositionalRepresentationsObject)m_manager.PositionalRepresentations).Remove(this);
        }
    }
}
