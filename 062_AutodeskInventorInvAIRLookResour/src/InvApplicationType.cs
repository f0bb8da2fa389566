// What kind of application the host runs as.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvApplicationType
    {
        /// <summary>The host runs as a third party's (OEM) product.</summary>
        public static bool IsOEM { get; set; }
    }
}
