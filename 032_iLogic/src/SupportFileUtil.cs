/*
 * Finds a support file in the language pack folder first, then in the bin folder. It returns the
 * first path that exists, or an empty string.
 */
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Core;

namespace iLogic;

public static class SupportFileUtil
{
    public static string GetLocalizedSupportFilePath(string supportFile)
    {
        string path = System.IO.Path.Combine(iLogicDirectories.GetLanguagePackPath(iLogicCentral.Instance.Application), supportFile);
        if (System.IO.File.Exists(path))
            return path;

        path = System.IO.Path.Combine(iLogicDirectories.BinPath, supportFile);
        if (System.IO.File.Exists(path))
            return path;

        return string.Empty;
    }
}
