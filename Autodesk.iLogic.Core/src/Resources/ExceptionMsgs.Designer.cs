namespace Autodesk.iLogic.Core.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The core's messages (ExceptionMsgs.resx), read from the assembly's resources.</summary>
    public static class ExceptionMsgs
    {
        private static ResourceManager s_resourceManager;

        public static ResourceManager ResourceManager =>
            s_resourceManager ?? (s_resourceManager = new ResourceManager("Autodesk.iLogic.Core.Resources.ExceptionMsgs", typeof(ExceptionMsgs).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string CannotChangeReadonlyParameter => ResourceManager.GetString("CannotChangeReadonlyParameter", Culture);

        public static string NoSpreadsheetApplication => ResourceManager.GetString("NoSpreadsheetApplication", Culture);

        public static string RunExternalRuleCannotFindTheRuleFile => ResourceManager.GetString("RunExternalRuleCannotFindTheRuleFile", Culture);

        public static string VaultBasicNotSupported => ResourceManager.GetString("VaultBasicNotSupported", Culture);

        public static string VaultMustBeLoaded => ResourceManager.GetString("VaultMustBeLoaded", Culture);
    }
}
