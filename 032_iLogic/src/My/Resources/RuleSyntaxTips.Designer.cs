namespace iLogic.My.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class RuleSyntaxTips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("iLogic.Resources.RuleSyntaxTips", typeof(RuleSyntaxTips).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string AddCCPartByDesignation
        {
            get
            {
                return ResourceManager.GetString("AddCCPartByDesignation");
            }
        }

        internal static string AddCCPartByKeyColumns
        {
            get
            {
                return ResourceManager.GetString("AddCCPartByKeyColumns");
            }
        }

        internal static string CaptureCurrentState
        {
            get
            {
                return ResourceManager.GetString("CaptureCurrentState");
            }
        }
    }
}
