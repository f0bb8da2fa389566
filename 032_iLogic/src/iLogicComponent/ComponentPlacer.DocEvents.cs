using Inventor;

namespace iLogic.iLogicComponent
{
    sealed partial class iLogicComponentPlacer
    {
        /// <summary>Hears the close of the component's document (the user may close it while it is being placed).</summary>
        private void WatchForCompoDocClose()
        {
            DetachDocEvents();
            m_docEvents = m_compoDoc.DocumentEvents;
            m_docEvents.OnClose += m_compoDoc_OnClose;
        }

        private void DetachDocEvents()
        {
            if (m_docEvents == null)
            {
                return;
            }

            m_docEvents.OnClose -= m_compoDoc_OnClose;
            m_docEvents = null;
        }
    }
}
