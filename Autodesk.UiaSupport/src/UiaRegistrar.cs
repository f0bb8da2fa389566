namespace Autodesk.UiaSupport
{
    /// <summary>
    /// Registers the program's custom UIA patterns with the UIA core before a replay. No UIA core runs
    /// here (the client stand-in has no registrar), so the gesture pattern keeps no id.
    /// </summary>
    public static class UiaRegistrar
    {
        public static void Init()
        {
        }
    }
}
