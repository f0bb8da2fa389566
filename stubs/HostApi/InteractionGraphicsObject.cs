// Stand-in for the CAD host's API: an interaction's graphics; the preview graphics are made when first asked for and
// gone once deleted, until asked for again.
namespace Inventor
{
    public class InteractionGraphicsObject : InteractionGraphics
    {
        private ClientGraphicsObject m_preview;

        public ClientGraphicsObject Preview => m_preview;

        public ClientGraphics PreviewClientGraphics => m_preview ?? (m_preview = new ClientGraphicsObject(this));

        internal void Deleted(ClientGraphicsObject graphics)
        {
            if (m_preview == graphics)
            {
                m_preview = null;
            }
        }
    }
}
