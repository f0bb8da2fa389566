using System.Threading;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// The context that posts work back to the calling UI thread.
    /// </summary>
    public static class SynchronizationContextUtil
    {
        /// <summary>
        /// The current thread's context when it is a UI thread's (one that posts to that thread); null otherwise,
        /// since the plain context would post to the thread pool.
        /// </summary>
        public static SynchronizationContext UsefulSynchronizationContext
        {
            get
            {
                SynchronizationContext current = SynchronizationContext.Current;
                return current == null || current.GetType() == typeof(SynchronizationContext) ? null : current;
            }
        }
    }
}
