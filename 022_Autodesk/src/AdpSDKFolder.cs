/*
 * Builds paths to three Autodesk bin folders under the machine's Common Program Files folder, one
 * each for the desktop SDK, the Insight client and the assistant SDK, optionally with a library
 * file name appended; the sender classes use these as shared library locations.
 */
using System.Runtime.CompilerServices;

namespace Autodesk
{
    public static class AdpSDKFolder
    {
        public static string GetADPSDKBinFolderPath(string libname=null)
        {
            string appBinPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Autodesk", "AdpDesktopSDK", "bin");
            // A null or empty libname returns the folder path itself.
            if(!string.IsNullOrEmpty(libname))
            {
                appBinPath = Path.Combine(appBinPath, libname);
            }
            return appBinPath;
        }

        public static string GetInsightBinFolderPath(string libname = null)
        {
            string appBinPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Autodesk", "AdpInsightClient", "bin");
            if (!string.IsNullOrEmpty(libname))
            {
                appBinPath = Path.Combine(appBinPath, libname);
            }
            return appBinPath;
        }

        public static string GetAASDKBinFolderPath(string libname = null)
        {
            string appBinPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Autodesk", "AdpAssistantSDK", "bin");
            if (!string.IsNullOrEmpty(libname))
            {
                appBinPath = Path.Combine(appBinPath, libname);
            }
            return appBinPath;
        }
    }
}
