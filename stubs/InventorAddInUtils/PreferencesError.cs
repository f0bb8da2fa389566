// Stand-in for the host's add-in utility library: the result codes of the preference calls.
namespace InventorAddInUtils
{
    public enum PreferencesError
    {
        PreferencesSuccess = 0,
        PreferencesFailure = 1,
    }
}
