namespace SharedViews
{
    /// <summary>
    /// The help contexts of the add-in's help namespace, as LaunchHelp takes them (the panel's is 1).
    /// </summary>
    static class HelpTopicType
    {
        public const int CreateSharedView = 2;
    }
}
