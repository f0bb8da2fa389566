/*
 * Loads the Apprentice Server COM component by loading a loader DLL directly from an installation
 * folder and calling its exported entry point, then lets the user open files one at a time and
 * prints each file's display name and the version that created it. Main calls LoadApprenticeServer
 * once and, on a null result, reads GetLastError, so that call must come first. InventorUtilities
 * keeps static state across calls: a cache of loaded module handles keyed by path, and the last
 * status code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Inventor;

namespace SimpleApprenticeRegFreeVB;
internal static class Program
{
    /// <summary>
    /// Runs the main thread in a single-threaded COM apartment, where the COM objects used here are
    /// created and called.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        // Define the path to your Inventor bin folder
        string apprenticeServerPath = @"C:\Program Files\Autodesk\Inventor 2027\Bin";

        Console.WriteLine($"Loading Apprentice Server from: {apprenticeServerPath}");

        // Load the Apprentice Server
        ApprenticeServerComponent? apprenticeServer = InventorUtilities.LoadApprenticeServer(apprenticeServerPath);

        if (apprenticeServer == null)
        {
            uint errorCode = InventorUtilities.GetLastError();
            // X8 pads the code to eight hex digits, so the preset E_UNEXPECTED value prints as
            // 0x8000FFFF.
            Console.WriteLine($"Failed to load Apprentice Server, error code: 0x{errorCode:X8}");
            return;
        }

        Console.WriteLine($"Successfully loaded Apprentice Server, version: {apprenticeServer.SoftwareVersion.DisplayName}");

        // Main execute loop
        bool quitLoop = false;
        while (!quitLoop)
        {
            Console.WriteLine("Inventor file to be loaded: ");
            string filePath = Console.ReadLine() ?? "";

            // Open the document
            ApprenticeServerDocument? doc;
            // An exception from Open is treated the same as a null result: the loop reports the
            // failure and asks for another file.
            try
            {
                doc = apprenticeServer.Open(filePath);
            }
            catch (Exception)
            {
                doc = null;
            }

            if (doc == null)
            {
                Console.WriteLine($"Failed to open file: {filePath}");
                continue;
            }

            // Get document information
            SoftwareVersion version = doc.SoftwareVersionCreated;
            Console.WriteLine($"Display Name: {doc.DisplayName}");
            Console.WriteLine($"Created in version: Major={version.Major}, Minor={version.Minor}");

            // Clean up document
            doc.Close();

            Console.WriteLine("Continue (y/n) ?: ");
            string response = Console.ReadLine() ?? "";
            // Only "n" or "N" ends the loop. Any other answer prompts for another file.
            if (response.Equals("n", StringComparison.OrdinalIgnoreCase))
            {
                quitLoop = true;
            }
        }
    }
}

public static class InventorUtilities
{
    /// <summary>
    /// Maps each full loader path to its module handle, so repeated loads from one folder reuse the
    /// same library instead of loading it again.
    /// </summary>
    private static Dictionary<string, IntPtr> s_dicModuleHandle = new();
    private static uint m_lastError = 0;

    /// <summary>
    /// Matches the loader's exported function: it fills the pointer with an IUnknown and returns a
    /// status code.
    /// </summary>
    private delegate uint delegate_ApprenticeServerLoader(ref IntPtr pDispatch, bool bInitializeASC);

    public static ApprenticeServerComponent? LoadApprenticeServer(string strApprenticeServerFolder)
    {
        // NOTE: this call makes sure that we don't accidentally load wrong libraries from the current directory...
        NativeMethods.SetDllDirectoryW("");
        // Any exception thrown before the loader runs leaves this preset value for GetLastError to
        // report.
        m_lastError = 0x8000FFFF;  // E_UNEXPECTED 0x8000FFFF

        try
        {
            // For example, the folder C:\X gives C:\X\InventorServerLoader.dll.
            string strPath = _BuildPathToLoader(strApprenticeServerFolder);

            if (!s_dicModuleHandle.TryGetValue(strPath, out IntPtr hModuleHandle))
            {
                hModuleHandle = NativeMethods.LoadLibraryExW(strPath, IntPtr.Zero, 0);
                s_dicModuleHandle.Add(strPath, hModuleHandle);
            }

            IntPtr functionPointer = NativeMethods.GetProcAddress(hModuleHandle, "LoadApprenticeServer");
            delegate_ApprenticeServerLoader delToCall = Marshal.GetDelegateForFunctionPointer<delegate_ApprenticeServerLoader>(functionPointer);

            IntPtr pUnk = IntPtr.Zero;
            // Passes true for the initialize flag, and stores the loader's status for
            // GetLastError.
            m_lastError = delToCall(ref pUnk, true);

            // Wraps the pointer in a runtime-callable wrapper and casts it. If the loader left the
            // pointer zero, GetObjectForIUnknown throws, the catch returns null, and the loader's
            // status stays available.
            return (ApprenticeServerComponent)Marshal.GetObjectForIUnknown(pUnk);
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static uint GetLastError()
    {
        return m_lastError;
    }

    private static string _BuildPathToLoader(string strApprenticeServerFolder)
    {
        return System.IO.Path.Combine(strApprenticeServerFolder, "InventorServerLoader.dll");
    }
}

internal static class NativeMethods
{
    [DllImport("kernel32", EntryPoint = "LoadLibraryExW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern IntPtr LoadLibraryExW([MarshalAs(UnmanagedType.LPWStr)] string lpFileName, IntPtr hFile, uint dwFlags);

    /// <summary>
    /// Uses the ANSI character set because exported function names are ANSI strings.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "GetProcAddress", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern IntPtr GetProcAddress(IntPtr handle, string funcname);

    [DllImport("Kernel32", EntryPoint = "FreeLibrary", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern int FreeLibrary(IntPtr handle);

    [DllImport("Kernel32", EntryPoint = "SetDllDirectoryW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern int SetDllDirectoryW([MarshalAs(UnmanagedType.LPWStr)] string pathName);
}
