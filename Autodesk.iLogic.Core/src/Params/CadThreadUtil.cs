namespace iLogic
{
    using Inventor;

    /// <summary>Thread helpers.</summary>
    public static class CadThreadUtil
    {
        /// <summary>The thread designation of a thread or threaded hole feature (its thread info's), or null for another feature.</summary>
        public static string GetThreadDesignation(PartFeature feature)
        {
            try
            {
                object threadInfo = CadObjectUtil.GetPropertyValue(feature, "ThreadInfo");
                return threadInfo == null ? null : CadObjectUtil.GetPropertyValue(threadInfo, "ThreadDesignation") as string;
            }
            catch (System.MissingMemberException)
            {
                return null;
            }
        }
    }
}
