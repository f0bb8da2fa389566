// Stand-in for the CAD host's API: F1 in the host; a handler that cancels it shows its own help.
namespace Inventor
{
    public delegate void HelpEventsSink_OnHelpEventHandler(NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
