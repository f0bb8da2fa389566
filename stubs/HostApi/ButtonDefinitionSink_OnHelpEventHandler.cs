// Stand-in for the CAD host's API: the handler of a button's help request (F1).
namespace Inventor
{
    public delegate void ButtonDefinitionSink_OnHelpEventHandler(NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
