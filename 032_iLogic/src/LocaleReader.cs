/*
 * Calls Kernel32 for the user default locale ID. It returns the ID as an int, or reports true only
 * for three fixed IDs.
 */
using System.Runtime.InteropServices;

namespace iLogic;

internal class LocaleReader
{
    private LocaleReader() { }

    [DllImport("Kernel32.dll")]
    private static extern uint GetUserDefaultLCID();

    public static bool UseComma()
    {
        uint field = GetUserDefaultLCID();
        return field == 0xC0C || field == 0x407 || field == 0x40C;
    }

    public static int GetUserDefaultLocaleId()
    {
        return (int)GetUserDefaultLCID();
    }
}
