// Stand-in for the CAD host's API: the multi user mode values that the callers name.
namespace Inventor
{
    public enum MultiUserModeEnum
    {
        kSingleUserMode,
        kVaultMode,
    }
}
