// Stand-in for the CAD host's API: the handler of the file dialog's Options button.
namespace Inventor
{
    public delegate void FileDialogEventsSink_OnOptionsEventHandler(NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
