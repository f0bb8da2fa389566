/*
 * Collects module file paths and per-file version facts for the module version validation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.Inventor.UiaPlayer;

public static class PlatformUtility
{
    public static bool IsDevelopmentBuild()
    {
        // A build counts as a development build when the executing assembly's path starts with the
        // R: drive, compared ignoring case.
        return Assembly.GetExecutingAssembly().Location.StartsWith(@"R:", StringComparison.CurrentCultureIgnoreCase);
    }

    public static List<string> GetAllProcessModules()
    {
        List<string> modules = new List<string>();
        foreach(ProcessModule m in Process.GetCurrentProcess().Modules)
        {
            modules.Add(m.FileName);
        }

        string windowsDir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        string systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System);

        // Drops modules under the Windows and system folders, matched by case-insensitive prefix.
        modules.RemoveAll(x => x.StartsWith(windowsDir, StringComparison.CurrentCultureIgnoreCase) || x.StartsWith(systemDir, StringComparison.CurrentCultureIgnoreCase));

        return modules;
    }

    public static List<string> GetAllExeFolderModules()
    {
        string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // Searches the assembly's folder and all of its subfolders; the result lists every
        // executable first, then every DLL.
        var exes = Directory.GetFiles(exeFolder, "*.exe", SearchOption.AllDirectories);
        var dlls = Directory.GetFiles(exeFolder, "*.dll", SearchOption.AllDirectories);

        List<string> modules = exes.ToList();
        modules.AddRange(dlls);

        return modules;
    }

    public static string GetFileVersion(this string file)
    {
        try
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
            return info.FileVersion;
        }
        catch
        {
            // Any failure while reading version info yields an empty string rather than an
            // exception.
            return "";
        }
    }

    public static string GetSignIssuer(this string file)
    {
        return string.Empty;
    }
}
