namespace Autodesk.iLogic.Core.LogWrapper
{
    /// <summary>Sets up the iLogic log at the add-in's start (its NLog configuration, from the log control's level and folder).</summary>
    public static class NLogCustomizer
    {
        public static void Initialize() => LoggerFactory.Configure();
    }
}
