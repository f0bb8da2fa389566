/*
 * Builds the current user's registry key for the running edition and major version, then reads
 * dockable window state under it.
 */
using Inventor;
using Microsoft.Win32;

namespace iLogic.Utility;

internal class InventorRegistry
{
    private const string SoftwareAutodesk = @"Software\Autodesk";
    private string? baseKeyName;

    internal InventorRegistry(InventorServer server)
    {
        var version = server.SoftwareVersion;
        var versionMajor = version.Major;
        var edition = "Inventor";
        if (version.ProductEdition == SoftwareProductEditionEnum.kOEMBuildProductEdition)
            edition += " OEM";
        else if (version.ProductEdition == SoftwareProductEditionEnum.kReadOnlyModeEdition)
            edition += " Read-only Mode";

        // For example, major version 28 of the OEM edition gives Software\Autodesk\Inventor
        // OEM\RegistryVersion28.0.
        baseKeyName = $@"{SoftwareAutodesk}\{edition}\RegistryVersion{versionMajor}.0";
    }

    internal bool? DockableWindowShouldBeVisible(string internalName)
    {
        string subkey;
        try
        {
            subkey = $@"{baseKeyName}\DockingAreasRibbon\DockableWindows\{{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}}\{internalName.ToLower()}";
            using var k = Registry.CurrentUser.OpenSubKey(subkey);
            if (k is null)
                return null;
            const string name = "UserClosed";
            // The result has three states: true when UserClosed is a DWORD of 0, false for any
            // other DWORD, and null when the key or value is missing, has another kind, or the
            // read fails.
            if (k.GetValueKind(name) == RegistryValueKind.DWord)
            {
                var closed = Convert.ToInt32(k.GetValue(name));
                return closed == 0;
            }
        }
        catch
        {
        }

        return null;
    }
}
