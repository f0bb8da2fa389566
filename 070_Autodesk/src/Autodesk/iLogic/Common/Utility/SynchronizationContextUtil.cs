namespace Autodesk.iLogic.Common.Utility
{
    using System.Threading;

    /// <summary>
    /// The context that posts work to the add-in's main thread: the one of the first thread that asks while it
    /// has one (the host's main thread, asked at the add-in's start); before that, the thread pool's.
    /// </summary>
    public static class SynchronizationContextUtil
    {
        private static SynchronizationContext s_mainContext;

        public static SynchronizationContext UsefulSynchronizationContext
        {
            get
            {
                if (s_mainContext == null && SynchronizationContext.Current != null)
                    s_mainContext = SynchronizationContext.Current;
                return s_mainContext ?? new SynchronizationContext();
            }
        }
    }
}
