namespace iLogic.My.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class RuleCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("iLogic.Resources.RuleCodeText", typeof(RuleCodeText).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string PlaceiLogicComponentRuleName
        {
            get
            {
                return ResourceManager.GetString("PlaceiLogicComponentRuleName");
            }
        }
    }
}
