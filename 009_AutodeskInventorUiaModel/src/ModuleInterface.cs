namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// This class is uesd for INVENTOR and companies'module interact operation.
    /// </summary>
    public static class ModuleInterface
    {
        /// <summary>
        /// Shared across the process; null until someone sets it.
        /// </summary>
        public static PlayerBridge PlayerBridge { get; set; }
    }
}
