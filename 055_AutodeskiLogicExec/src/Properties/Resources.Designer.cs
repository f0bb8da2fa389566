namespace Autodesk.iLogic.Exec.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The rule compiler's strings (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Autodesk.iLogic.Exec.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string ErrorOnLine_Format => ResourceManager.GetString("ErrorOnLine_Format", Culture);
        internal static string WarningOnLine_Format => ResourceManager.GetString("WarningOnLine_Format", Culture);
        internal static string ExternalReferenceNotFound_Format => ResourceManager.GetString("ExternalReferenceNotFound_Format", Culture);
        internal static string SecurityCheckError => ResourceManager.GetString("SecurityCheckError", Culture);
        internal static string RemoteAssemblyOriginMappedDrive => ResourceManager.GetString("RemoteAssemblyOriginMappedDrive", Culture);
        internal static string RemoteAssemblyOriginUnc => ResourceManager.GetString("RemoteAssemblyOriginUnc", Culture);
        internal static string RemoteAssemblyOriginWebDav => ResourceManager.GetString("RemoteAssemblyOriginWebDav", Culture);
        internal static string RemoteAssemblyOriginMarkOfTheWeb => ResourceManager.GetString("RemoteAssemblyOriginMarkOfTheWeb", Culture);
        internal static string RemoteAssemblyOriginDefault => ResourceManager.GetString("RemoteAssemblyOriginDefault", Culture);
    }
}
