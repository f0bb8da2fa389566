/*
 * Loads COM components through a native loader library in a given folder and returns them as
 * managed objects, or null on failure. Each public loader builds the loader path, reuses or loads
 * its module handle through a shared cache, looks up a named export, calls it to get an interface
 * pointer, and wraps that pointer as the requested type. Both loaders share one status field, so
 * GetLastError reports whichever load ran last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Inventor;
using PackAndGoLib;

public static class InventorUtilities
{
    #region Private members

    /// <summary>
    /// Maps each full loader path to the handle from its first load, so later calls from either
    /// loader method reuse it; keys compare case-sensitively, so different casing of one path gets
    /// its own entry.
    /// </summary>
    private static Dictionary<string, IntPtr> s_dicModuleHandle = new Dictionary<string, IntPtr>();
    /// <summary>
    /// Holds the preset failure value until a loader export returns its own code.
    /// </summary>
    private static uint m_lastError = 0;

    #endregion

    /// <summary>
    /// Load the apprentice server form the specified folder.
    /// </summary>
    /// <returns>The apprentice server component object.</returns>
    public static ApprenticeServerComponent? LoadApprenticeServer(string strApprenticeServerFolder)
    {
        NativeMethods.SetDllDirectoryW("");

        // Preset so that an exception before the export runs, such as a missing export, leaves a
        // non-zero code for GetLastError rather than a stale result from an earlier call.
        m_lastError = 0x8000FFFF;

        try
        {
            string strLoaderDllFullFileName = _BuildPathToLoader(strApprenticeServerFolder);

            IntPtr libPtr;

            bool bFound = s_dicModuleHandle.TryGetValue(strLoaderDllFullFileName, out libPtr);
            if (!bFound)
            {
                libPtr = NativeMethods.LoadLibraryExW(strLoaderDllFullFileName, IntPtr.Zero, 0);

                s_dicModuleHandle.Add(strLoaderDllFullFileName, libPtr);
            }
            // Looks up the export by name and binds it to a delegate whose signature must match
            // the native function: a uint status return and one out pointer.
            delegate_ApprenticeServerLoader ApprenticeServerLoader = (delegate_ApprenticeServerLoader)Marshal.GetDelegateForFunctionPointer(NativeMethods.GetProcAddress(libPtr, "LoadApprenticeServer"), typeof(delegate_ApprenticeServerLoader));

            IntPtr ptrApprenticeServer = IntPtr.Zero;

            // The export's status replaces the preset value even if wrapping the pointer below
            // then fails.
            m_lastError = ApprenticeServerLoader(out ptrApprenticeServer);

            // Wraps the raw interface pointer in a runtime callable wrapper; a wrapping or cast
            // failure goes to the catch and yields null.
            return (ApprenticeServerComponent?)Marshal.GetObjectForIUnknown(ptrApprenticeServer);
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Load the pack and go component from the specified folder.
    /// </summary>
    /// <returns>The pack and go component.</returns>
    public static PackAndGoComponent? LoadPackAndGo(string strApprenticeServerFolder)
    {
        NativeMethods.SetDllDirectoryW("");

        m_lastError = 0x8000FFFF;

        try
        {
            string strLoaderDllFullFileName = _BuildPathToLoader(strApprenticeServerFolder);

            IntPtr libPtr;

            bool bFound = s_dicModuleHandle.TryGetValue(strLoaderDllFullFileName, out libPtr);
            if (!bFound)
            {
                libPtr = NativeMethods.LoadLibraryExW(strLoaderDllFullFileName, IntPtr.Zero, 0);

                s_dicModuleHandle.Add(strLoaderDllFullFileName, libPtr);
            }
            // Same steps as the server loader, but bound to the pack-and-go export of the same
            // library.
            delegate_PackAndGoLoader PackAndGoLoader = (delegate_PackAndGoLoader)Marshal.GetDelegateForFunctionPointer(NativeMethods.GetProcAddress(libPtr, "LoadPackAndGo"), typeof(delegate_PackAndGoLoader));

            IntPtr ptrPackAndGo = IntPtr.Zero;

            m_lastError = PackAndGoLoader(out ptrPackAndGo);

            return (PackAndGoComponent?)Marshal.GetObjectForIUnknown(ptrPackAndGo);
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Get the last error code for Apprentice Server or Pack and Go.
    /// </summary>
    public static uint GetLastError()
    {
        return m_lastError;
    }

    /// <summary>
    /// Builds the path of the Apprentice server loader.
    /// </summary>
    private static string _BuildPathToLoader(string strApprenticeServerFolder)
    {
        // For example, a folder of C:\Bin gives C:\Bin\InventorServerLoader.dll; Path.Combine adds
        // no second separator if the folder already ends with one.
        return Path.Combine(strApprenticeServerFolder, "InventorServerLoader.dll");
    }

    #region Private delegates

    private delegate uint delegate_ApprenticeServerLoader(out IntPtr pDispatch);
    private delegate uint delegate_PackAndGoLoader(out IntPtr pDispatch);

    #endregion
}

internal static class NativeMethods
{
    #region Native methods

    [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    public static extern IntPtr LoadLibraryExW(string lpFileName, IntPtr hFile, uint dwFlags);

    /// <summary>
    /// Ansi because GetProcAddress takes export names as single-byte strings; ExactSpelling stops
    /// the runtime from trying suffixed entry point names.
    /// </summary>
    [DllImport("Kernel32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
    public static extern IntPtr GetProcAddress(IntPtr handle, string funcname);

    [DllImport("Kernel32", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    public static extern int FreeLibrary(IntPtr handle);

    [DllImport("Kernel32", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    public static extern int SetDllDirectoryW(string pathName);

    #endregion
}
