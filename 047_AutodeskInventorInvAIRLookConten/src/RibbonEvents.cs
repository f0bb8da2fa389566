/*
 * Keeps one lazily created shared instance so that internal code can raise RibbonInitialized to
 * every subscribed handler.
 */
namespace Autodesk.Inventor.InvAIRLookContent
{
    public sealed class RibbonEvents
    {
        public static RibbonEvents Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new RibbonEvents();

                return mInstance;
            }
        }

        private static RibbonEvents mInstance;

        public event delegate_RibbonInitialized RibbonInitialized;
        internal void Fire_RibbonInitialized()
        {
            // Raising is skipped when no handler is attached, because invoking a null delegate
            // would throw.
            if (RibbonInitialized != null)
                RibbonInitialized();
        }
    }
}
