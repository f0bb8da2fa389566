// Stand-in for the CAD host's API: the handler of the user input events event OnTerminateCommand.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnTerminateCommandEventHandler(string CommandName, NameValueMap Context);
}
