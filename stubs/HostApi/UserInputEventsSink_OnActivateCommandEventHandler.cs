// Stand-in for the CAD host's API: the handler of the user input events event OnActivateCommand.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnActivateCommandEventHandler(string CommandName, NameValueMap Context);
}
